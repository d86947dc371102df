using System;
using System.Collections.Generic;
using Caliburn.Micro;

namespace VALSAFEN.Client.Core.Internet
{
    /// <summary>
    /// Knows which servers the program reaches: the web calls report each answer and each failure
    /// on the way to a server, and a change of a server's state is published as a
    /// <see cref="ConnectionStateChangedMessage"/> on Context.I.LogManager.EventAggregator.
    /// <see cref="Reset"/> forgets the states (after a backup).
    /// </summary>
    public class ConnectionManager
    {
        private static readonly Operations.Logger.ILog log = Context.I.LogManager.GetLog<ConnectionManager>();
        private static readonly Lazy<ConnectionManager> instance =
            new Lazy<ConnectionManager>(() => new ConnectionManager(Context.I.LogManager.EventAggregator));

        private readonly IEventAggregator events;
        private readonly object sync = new object();
        private readonly Dictionary<string, ConnectionStates> states = new Dictionary<string, ConnectionStates>(StringComparer.OrdinalIgnoreCase);

        public ConnectionManager(IEventAggregator events)
        {
            this.events = events;
        }

        public static ConnectionManager I => instance.Value;

        public void Connected(string url) => Change(url, ConnectionStates.Connected);

        public void Disconnected(string url) => Change(url, ConnectionStates.Disconnected);

        public void Reset()
        {
            lock (sync)
            {
                states.Clear();
            }
        }

        private void Change(string url, ConnectionStates state)
        {
            Uri uri;
            var server = Uri.TryCreate(url ?? string.Empty, UriKind.Absolute, out uri) ? uri.GetLeftPart(UriPartial.Authority) : url ?? string.Empty;
            ConnectionStateChangedMessage message;
            lock (sync)
            {
                ConnectionStates old;
                if (states.TryGetValue(server, out old) && old == state)
                    return;
                states[server] = state;
                message = new ConnectionStateChangedMessage(server, state);
            }

            log.Info("Connection state: {0}", message);
            events.PublishOnCurrentThreadAsync(message).ContinueWith(t => log.Warn(t.Exception, "A connection state handler failed"),
                System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
