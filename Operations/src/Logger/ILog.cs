using System;

namespace Operations.Logger
{
    /// <summary>
    /// A named logger. The string overloads take a format with its arguments; the generic ones
    /// log the value as it is.
    /// </summary>
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }

        void Debug<T>(T message);
        void Debug<T>(Exception exception, T message);
        void Debug(string format, params object[] args);
        void Debug(Exception exception, string format, params object[] args);

        void Info<T>(T message);
        void Info<T>(Exception exception, T message);
        void Info(string format, params object[] args);
        void Info(Exception exception, string format, params object[] args);

        void Warn<T>(T message);
        void Warn<T>(Exception exception, T message);
        void Warn(string format, params object[] args);
        void Warn(Exception exception, string format, params object[] args);

        void Error<T>(T message);
        void Error<T>(Exception exception, T message);
        void Error(string format, params object[] args);
        void Error(Exception exception, string format, params object[] args);

        void Fatal<T>(T message);
        void Fatal<T>(Exception exception, T message);
        void Fatal(string format, params object[] args);
        void Fatal(Exception exception, string format, params object[] args);
    }

    public static class LogExtensions
    {
        /// <summary>
        /// Writes a line at the given level. The line goes through the format overloads, so braces
        /// in it must already be escaped.
        /// </summary>
        public static void Write(this ILog log, LogLevel level, string message)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    log.Fatal(message);
                    break;
                case LogLevel.Error:
                    log.Error(message);
                    break;
                case LogLevel.Warn:
                    log.Warn(message);
                    break;
                case LogLevel.Info:
                    log.Info(message);
                    break;
                default:
                    log.Debug(message);
                    break;
            }
        }
    }
}
