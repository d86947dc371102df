namespace Operations.Logger
{
    /// <summary>
    /// Makes the loggers of one logging back end. The log manager gives it its diagnostics
    /// context and calls Init once, before the first logger is made.
    /// </summary>
    public abstract class LoggerFactoryBase
    {
        public NestedDiagnosticsContext NDC { get; internal set; }

        public abstract void Init();

        public ILog GetLogger(string name)
        {
            return CreateLogger(name);
        }

        protected abstract ILog CreateLogger(string name);

        protected abstract ILog CreateFileLogger(string name);
    }
}
