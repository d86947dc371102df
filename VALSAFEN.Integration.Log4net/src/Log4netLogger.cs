/*
 * Wraps a named log4net logger behind the ILog interface. Each level has four overloads: a generic
 * message or a format string, each with or without an exception. Every overload checks that
 * level's enabled flag first, so formatting is skipped when the level is off, and then calls
 * Write. The first Write finds which type marks the boundary of the caller's stack and stores it
 * in a static field. log4net uses that boundary to report the caller's location rather than this
 * wrapper's. For Error and Fatal entries, Write first logs the nested diagnostics context as a
 * separate Info entry.
 */
using System;
using Operations.Logger;

namespace VALSAFEN.Integration.Log4net
{
    /// <summary>
    /// Wrapper around the log4net ILog.
    /// </summary>
    public class Log4netLogger : ILog
    {
        #region Fields

        /// <summary>
        /// Optional; when null, Error and Fatal entries are written without the diagnostics context
        /// entry.
        /// </summary>
        readonly NestedDiagnosticsContext context;

        /// <summary>
        /// Core logger rather than log4net.ILog, because its Log method accepts the caller boundary
        /// type.
        /// </summary>
        readonly log4net.Core.ILogger log;

        /// <summary>
        /// Static, so it is shared by every instance and logger name. It is computed on the first
        /// Write and not recomputed afterwards.
        /// </summary>
        static Type callerStackBoundaryType;

        #endregion

        #region ILog Implementation

        public Log4netLogger(string name, NestedDiagnosticsContext context = null)
        {
            this.context = context;
            this.log = log4net.LogManager.GetLogger(name).Logger;
        }


        /// <summary>
        /// The generic message is passed on as an object, and log4net renders it.
        /// </summary>
        public void Debug<T>(T message)
        {
            if(IsDebugEnabled)
            {
                Write(log4net.Core.Level.Debug, message, null);
            }
        }

        public void Debug<T>(Exception exception, T message)
        {
            if(IsDebugEnabled)
            {
                Write(log4net.Core.Level.Debug, message, exception);
            }
        }

        /// <summary>
        /// The format is applied only after the level check, so a disabled level costs no
        /// formatting.
        /// </summary>
        public void Debug(string format, params object[] args)
        {
            if(IsDebugEnabled)
            {
                Write(log4net.Core.Level.Debug, FormatMessage(format, args), null);
            }
        }

        public void Debug(Exception exception, string format, params object[] args)
        {
            if(IsDebugEnabled)
            {
                Write(log4net.Core.Level.Debug, FormatMessage(format, args), exception);
            }
        }


        public void Info<T>(T message)
        {
            if(IsInfoEnabled)
            {
                Write(log4net.Core.Level.Info, message, null);
            }
        }

        public void Info<T>(Exception exception, T message)
        {
            if(IsInfoEnabled)
            {
                Write(log4net.Core.Level.Info, message, exception);
            }
        }

        public void Info(string format, params object[] args)
        {
            if(IsInfoEnabled)
            {
                Write(log4net.Core.Level.Info, FormatMessage(format, args), null);
            }
        }

        public void Info(Exception exception, string format, params object[] args)
        {
            if(IsInfoEnabled)
            {
                Write(log4net.Core.Level.Info, FormatMessage(format, args), exception);
            }
        }

        public void Warn<T>(T message)
        {
            if(IsWarnEnabled)
            {
                Write(log4net.Core.Level.Warn, message, null);
            }
        }

        public void Warn<T>(Exception exception, T message)
        {
            if(IsWarnEnabled)
            {
                Write(log4net.Core.Level.Warn, message, exception);
            }
        }

        public void Warn(string format, params object[] args)
        {
            if(IsWarnEnabled)
            {
                Write(log4net.Core.Level.Warn, FormatMessage(format, args), null);
            }
        }

        public void Warn(Exception exception, string format, params object[] args)
        {
            if(IsWarnEnabled)
            {
                Write(log4net.Core.Level.Warn, FormatMessage(format, args), exception);
            }
        }


        public void Error<T>(T message)
        {
            if(IsErrorEnabled)
            {
                Write(log4net.Core.Level.Error, message, null);
            }
        }

        public void Error<T>(Exception exception, T message)
        {
            if(IsErrorEnabled)
            {
                Write(log4net.Core.Level.Error, message, exception);
            }
        }

        public void Error(string format, params object[] args)
        {
            if(IsErrorEnabled)
            {
                Write(log4net.Core.Level.Error, FormatMessage(format, args), null);
            }
        }

        public void Error(Exception exception, string format, params object[] args)
        {
            if(IsErrorEnabled)
            {
                Write(log4net.Core.Level.Error, FormatMessage(format, args), exception);
            }
        }


        public void Fatal<T>(T message)
        {
            if(IsFatalEnabled)
            {
                Write(log4net.Core.Level.Fatal, message, null);
            }
        }

        public void Fatal<T>(Exception exception, T message)
        {
            if(IsFatalEnabled)
            {
                Write(log4net.Core.Level.Fatal, message, exception);
            }
        }

        public void Fatal(string format, params object[] args)
        {
            if(IsFatalEnabled)
            {
                Write(log4net.Core.Level.Fatal, FormatMessage(format, args), null);
            }
        }

        public void Fatal(Exception exception, string format, params object[] args)
        {
            if(IsFatalEnabled)
            {
                Write(log4net.Core.Level.Fatal, FormatMessage(format, args), exception);
            }
        }


        /// <summary>
        /// log4net is queried on each call, so a ConfigureAndWatch reload that changes levels takes
        /// effect at once.
        /// </summary>
        public bool IsDebugEnabled => this.log.IsEnabledFor(log4net.Core.Level.Debug);

        public bool IsInfoEnabled => this.log.IsEnabledFor(log4net.Core.Level.Info);

        public bool IsWarnEnabled => this.log.IsEnabledFor(log4net.Core.Level.Warn);

        public bool IsErrorEnabled => this.log.IsEnabledFor(log4net.Core.Level.Error);

        public bool IsFatalEnabled => this.log.IsEnabledFor(log4net.Core.Level.Fatal);

        /// <summary>
        /// Returns string.Format's result. On a FormatException it returns a diagnostic string
        /// instead of throwing.
        /// </summary>
        private static string FormatMessage(string format, object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                // A null args array gives "NULL", and null elements also show as NULL. For
                // example, format "{1}" with args {5, null} returns "BAD STRING FORMAT!
                // format=[{1}]; args=[5; NULL]".
                string text = args == null ? "NULL" : String.Join("; ", Array.ConvertAll(args, a => a == null ? "NULL" : a.ToString()));
                return string.Format("BAD STRING FORMAT! format=[{0}]; args=[{1}]", format, text);
            }
        }

        #endregion

        #region Implementation

        private void Write(log4net.Core.Level logLevel, object message, Exception exception)
        {
            if(callerStackBoundaryType == null)
            {
                // GetType() is the runtime type, so a subclass's own frames also count as inside
                // the wrapper.
                Type declaringType = GetType();    // Log4netLogger
                lock(declaringType)
                {
                    // If no frame outside this type is found, the interface type stays the
                    // boundary. The walk works on a local, so other threads see the field only
                    // once it holds the result.
                    Type boundaryType = typeof(ILog);
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                    // Starts at 1 to skip Write's own frame. Take the stack Write, Debug<T>,
                    // Caller.Run: frame 2 (Caller) is the first outside the hierarchy. Frame 1's
                    // type, Log4netLogger, then becomes the boundary.
                    for(int i = 1; i < stackTrace.FrameCount; ++i)
                    {
                        // A frame counts as inside when its declaring type is the runtime type or
                        // one of its base classes.
                        if(!IsInTypeHierarchy(declaringType, stackTrace.GetFrame(i).GetMethod().DeclaringType))
                        {
                            boundaryType = stackTrace.GetFrame(i - 1).GetMethod().DeclaringType;
                            break;
                        }
                    }
                    callerStackBoundaryType = boundaryType;
                }
            }

            // Only Error and Fatal entries are preceded by the diagnostics context.
            if(logLevel == log4net.Core.Level.Error || logLevel == log4net.Core.Level.Fatal)
            {
                if(this.context != null)
                {
                    string ndc = context.GetContext();
                    if(!string.IsNullOrEmpty(ndc))
                    {
                        string ndcMessage =
                            $"See info bellow...{Environment.NewLine}{Environment.NewLine}****** NESTED DIAGNOSTICS CONTEXT ******{Environment.NewLine}{ndc}";
                        // Logged at Info with the same boundary. log4net therefore drops this
                        // entry when the logger's level is above Info, for example ERROR, while
                        // the main entry is still written.
                        this.log.Log(Log4netLogger.callerStackBoundaryType, log4net.Core.Level.Info, ndcMessage, null);
                    }
                }
            }

            // The boundary type lets log4net skip the wrapper's frames when it fills in class,
            // method and line location info.
            this.log.Log(callerStackBoundaryType, logLevel, message, exception);
        }

        /// <summary>
        /// Walks currentType up its base-class chain, stopping before object, and returns true when
        /// checkType appears. A checkType of object or null therefore gives false.
        /// </summary>
        private bool IsInTypeHierarchy(Type currentType, Type checkType)
        {
            while(currentType != null && currentType != typeof(object))
            {
                if(currentType == checkType)
                    return true;

                currentType = currentType.BaseType;
            }
            return false;
        }

        #endregion
    }
}
