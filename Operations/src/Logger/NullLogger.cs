/*
 * Serves as the logger the log manager hands out while no factory is set, so code can log at any
 * time without checking whether logging was set up.
 */
using System;

namespace Operations.Logger
{
    /// <summary>
    /// A logger with every level disabled; it discards whatever it is given.
    /// </summary>
    public class NullLogger : ILog
    {
        /// <summary>
        /// Every level reports disabled, so callers that check these flags before building a costly
        /// message skip that work too.
        /// </summary>
        public bool IsDebugEnabled => false;
        public bool IsInfoEnabled => false;
        public bool IsWarnEnabled => false;
        public bool IsErrorEnabled => false;
        public bool IsFatalEnabled => false;

        /// <summary>
        /// Each overload ignores its arguments, including null exceptions and formats, and never
        /// formats anything, so a malformed format string raises no error here.
        /// </summary>
        public void Debug<T>(T message) { }
        public void Debug<T>(Exception exception, T message) { }
        public void Debug(string format, params object[] args) { }
        public void Debug(Exception exception, string format, params object[] args) { }

        public void Info<T>(T message) { }
        public void Info<T>(Exception exception, T message) { }
        public void Info(string format, params object[] args) { }
        public void Info(Exception exception, string format, params object[] args) { }

        public void Warn<T>(T message) { }
        public void Warn<T>(Exception exception, T message) { }
        public void Warn(string format, params object[] args) { }
        public void Warn(Exception exception, string format, params object[] args) { }

        public void Error<T>(T message) { }
        public void Error<T>(Exception exception, T message) { }
        public void Error(string format, params object[] args) { }
        public void Error(Exception exception, string format, params object[] args) { }

        public void Fatal<T>(T message) { }
        public void Fatal<T>(Exception exception, T message) { }
        public void Fatal(string format, params object[] args) { }
        public void Fatal(Exception exception, string format, params object[] args) { }
    }
}
