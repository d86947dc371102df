using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Operations.Logger;

namespace VALSAFEN.Client.Core.Internet
{
    /// <summary>
    /// Knows which servers the program reaches. The web calls tell it of each success and of
    /// each failure on the way to a server; a change of a server's state is published as a
    /// <see cref="ConnectionStateChangedMessage"/> (the progress window shows its jobs as waiting
    /// for a connection). <see cref="Reset"/> forgets the states and the last successful
    /// connections, as after a backup run.
    /// </summary>
    public class ConnectionManager
    {
        private static readonly Operations.Logger.ILog log = Context.I.LogManager.GetLog<ConnectionManager>();

        private static readonly Lazy<ConnectionManager> instance =
            new Lazy<ConnectionManager>(() => new ConnectionManager(Context.I.LogManager.EventAggregator));

        private readonly IEventAggregator events;
        private readonly object sync = new object();
        private readonly Dictionary<string, ConnectionStates> states = new Dictionary<string, ConnectionStates>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, DateTime> lastSuccess = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        public ConnectionManager(IEventAggregator events)
        {
            if (events == null)
                throw new ArgumentNullException(nameof(events));
            this.events = events;
        }

        public static ConnectionManager I => instance.Value;

        /// <summary>When a call to any server last succeeded (UTC); null when none did since the last reset.</summary>
        public DateTime? LastSuccessfulConnect
        {
            get
            {
                lock (sync)
                {
                    DateTime? latest = null;
                    foreach (var time in lastSuccess.Values)
                        if (!latest.HasValue || time > latest.Value)
                            latest = time;
                    return latest;
                }
            }
        }

        /// <summary>The state of the server of the URL; null when nothing is known of it.</summary>
        public ConnectionStates? StateOf(string url)
        {
            lock (sync)
            {
                ConnectionStates state;
                return states.TryGetValue(ServerOf(url), out state) ? state : (ConnectionStates?)null;
            }
        }

        /// <summary>A call to the URL was answered.</summary>
        public void Connected(string url)
        {
            var server = ServerOf(url);
            ConnectionStateChangedMessage message;
            lock (sync)
            {
                var now = DateTime.UtcNow;
                lastSuccess[server] = now;
                message = Change(server, ConnectionStates.Connected, now, null);
            }
            Publish(message);
        }

        /// <summary>A call to the URL failed on its way to the server.</summary>
        public void Disconnected(string url, Exception error)
        {
            var server = ServerOf(url);
            ConnectionStateChangedMessage message;
            lock (sync)
            {
                DateTime last;
                message = Change(server, ConnectionStates.Disconnected, lastSuccess.TryGetValue(server, out last) ? last : (DateTime?)null, error);
            }
            Publish(message);
        }

        /// <summary>Forgets every server's state and last successful connection.</summary>
        public void Reset()
        {
            lock (sync)
            {
                states.Clear();
                lastSuccess.Clear();
            }
        }

        private ConnectionStateChangedMessage Change(string server, ConnectionStates state, DateTime? last, Exception error)
        {
            ConnectionStates old;
            if (states.TryGetValue(server, out old) && old == state)
                return null;
            states[server] = state;
            return new ConnectionStateChangedMessage(server, state, last, error);
        }

        private void Publish(ConnectionStateChangedMessage message)
        {
            if (message == null)
                return;
            log.Info("Connection state: {0}", message);
            try
            {
                events.PublishOnCurrentThreadAsync(message).ContinueWith(t => log.Warn(t.Exception, "A connection state handler failed"),
                    System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                log.Warn(e, "A connection state handler failed");
            }
        }

        /// <summary>"https://host:port" of a URL; the text itself when it is no absolute URL.</summary>
        private static string ServerOf(string url)
        {
            Uri uri;
            return Uri.TryCreate(url ?? string.Empty, UriKind.Absolute, out uri) ? uri.GetLeftPart(UriPartial.Authority) : url ?? string.Empty;
        }
    }
}
