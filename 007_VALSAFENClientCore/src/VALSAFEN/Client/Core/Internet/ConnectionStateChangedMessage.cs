using System;

namespace VALSAFEN.Client.Core.Internet
{
    public enum ConnectionStates
    {
        Connected,

        /// <summary>The last call to the server failed on its way (no connection, timeout).</summary>
        Disconnected
    }

    /// <summary>
    /// Published on Context.I.LogManager.EventAggregator when a server's connection state
    /// changes.
    /// </summary>
    public class ConnectionStateChangedMessage
    {
        public ConnectionStateChangedMessage(string serverAddress, ConnectionStates connectionState, DateTime? lastSuccessfulConnect, Exception error)
        {
            ServerAddress = serverAddress;
            ConnectionState = connectionState;
            LastSuccessfulConnect = lastSuccessfulConnect;
            Error = error;
        }

        /// <summary>Scheme, host and port of the server.</summary>
        public string ServerAddress { get; }

        public ConnectionStates ConnectionState { get; }

        /// <summary>When a call to this server last succeeded (UTC); null when none did since the last reset.</summary>
        public DateTime? LastSuccessfulConnect { get; }

        /// <summary>Why the server counts as disconnected; null when connected.</summary>
        public Exception Error { get; }

        public override string ToString() => ServerAddress + ": " + ConnectionState;
    }
}
