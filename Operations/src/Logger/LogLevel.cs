namespace Operations.Logger
{
    /// <summary>
    /// Severity of a log entry, from the most verbose to the most severe.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
