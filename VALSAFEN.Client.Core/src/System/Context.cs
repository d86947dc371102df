using Caliburn.Micro;
using Operations.Logger;

namespace System
{
    /// <summary>
    /// The application's shared services, reached through <see cref="I"/>.
    /// </summary>
    public class Context
    {
        public static Context I { get; } = new Context();

        private Context()
        {
            LogManager = new ContextLogManager();
            // Operations log through the same manager, so they write where the application's
            // logging is set up.
            Logger.Default = LogManager;
        }

        public ContextLogManager LogManager { get; }
    }

    /// <summary>
    /// The log manager of the application, which also carries the event aggregator that
    /// application-wide messages are published on.
    /// </summary>
    public class ContextLogManager : Logger
    {
        public IEventAggregator EventAggregator { get; } = new EventAggregator();
    }
}
