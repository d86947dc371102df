namespace Operations.Logger
{
    /// <summary>
    /// The root operation for the whole run of the application: operations started with no
    /// current operation on their thread are parented to it.
    /// </summary>
    public class AppWorkingOperation : Operation
    {
        private static AppWorkingOperation _instance;
        private static readonly object Sync = new object();

        public static AppWorkingOperation Instance
        {
            get
            {
                if (_instance == null)
                    lock (Sync)
                        if (_instance == null) {
                            // The root has no parent, and creating it leaves the thread's current
                            // operation as it was.
                            var current = Current;
                            Current = null;
                            _instance = new AppWorkingOperation();
                            Current = current;
                        }
                return _instance;
            }
        }

        private AppWorkingOperation()
            : base("Application working", ReportLogModes.None, LogLevel.Info, null, true)
        {
        }
    }
}
