/*
 * Carries one server's new connection state, which ConnectionManager publishes only when a
 * server's state changes; ToString gives the text it logs.
 */
namespace VALSAFEN.Client.Core.Internet
{
    public enum ConnectionStates
    {
        Connected,
        Disconnected
    }

    public class ConnectionStateChangedMessage
    {
        public ConnectionStateChangedMessage(string serverAddress, ConnectionStates connectionState)
        {
            ServerAddress = serverAddress;
            ConnectionState = connectionState;
        }

        /// <summary>Scheme, host and port.</summary>
        public string ServerAddress { get; }
        public ConnectionStates ConnectionState { get; }

        public override string ToString() => ServerAddress + ": " + ConnectionState;
    }
}
