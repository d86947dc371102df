using System;

namespace VALSAFEN.Client.Core.Internet
{
    public enum ConnectionStates
    {
        Connected,
        Disconnected
    }

    public class ConnectionStateChangedMessage
    {
        public ConnectionStateChangedMessage(string serverAddress, ConnectionStates connectionState, DateTime? lastSuccessfulConnect)
        {
            ServerAddress = serverAddress;
            ConnectionState = connectionState;
            LastSuccessfulConnect = lastSuccessfulConnect;
        }

        /// <summary>Scheme, host and port.</summary>
        public string ServerAddress { get; }
        public ConnectionStates ConnectionState { get; }
        /// <summary>UTC; null when no call to the server succeeded since the last reset.</summary>
        public DateTime? LastSuccessfulConnect { get; }

        public override string ToString() => ServerAddress + ": " + ConnectionState;
    }
}
