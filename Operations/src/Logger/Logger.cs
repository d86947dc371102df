using System;

namespace Operations.Logger
{
    /// <summary>
    /// The log manager: hands out named loggers from the factory given to Setup. Before Setup, and
    /// if Setup failed, it hands out loggers that discard their output.
    /// </summary>
    public class Logger
    {
        private static Logger _default;
        private LoggerFactoryBase _factory;

        /// <summary>
        /// The manager that operations log through; the application context makes its own manager
        /// the default.
        /// </summary>
        public static Logger Default
        {
            get { return _default ?? (_default = new Logger()); }
            set { _default = value; }
        }

        public NestedDiagnosticsContext NDC { get; } = new NestedDiagnosticsContext();

        public void Setup(LoggerFactoryBase factory)
        {
            if (factory == null) throw new ArgumentNullException("factory");
            factory.NDC = NDC;
            factory.Init();
            _factory = factory;
        }

        public ILog GetLog(string name)
        {
            var factory = _factory;
            return factory == null ? new NullLogger() : factory.GetLogger(name);
        }

        public ILog GetLog(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            return GetLog(type.FullName);
        }

        public ILog GetLog<T>()
        {
            return GetLog(typeof(T));
        }
    }
}
