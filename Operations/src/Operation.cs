/*
 * Times a unit of work and writes start, progress and finish lines about it to a log and to the
 * console or debug output, optionally feeding a shared statistics collector. Each constructor
 * makes the new instance its thread's current operation and keeps the previous one as a weakly
 * held parent. Dispose hands the current slot back to that parent, so instances nested in using
 * blocks on one thread form a chain. Publish writes the start line once. The level methods publish
 * first if needed, then add the id chain and elapsed time. Dispose writes the finish line only
 * after a publish.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Operations.Logger;
using Operations.Settings;
using Operations.Statistics;

namespace Operations {
    /// <summary>
    /// The debugger shows an instance as its Message in square brackets.
    /// </summary>
    [DebuggerDisplay("[{" + nameof(Message) + "}]")]
    public        class Operation : IDisposable, ILogged, ILog, IStatisticsItemContainer {
        /// <summary>
        /// All five level tags are padded to nine characters, so the text after them lines up in
        /// Report output.
        /// </summary>
        private const string                    ErrorReportMessage    = "ERROR    ";
        private const string                    FatalReportMessage    = "FATAL    ";
        private const string                    DebugReportMessage    = "DEBUG    ";
        private const string                    InfoReportMessage     = "INFO     ";
        private const string                    WarnReportMessage     = "WARN     ";
        /// <summary>
        /// Shared by all threads and only changed through Interlocked.Increment in GetNextId, so
        /// ids stay unique within the process.
        /// </summary>
        private static        long              _idCounter;
        private static        ILog              _sharedLog;
        [ThreadStatic]
        private static        Operation         _currentOperation;

        public static readonly OperationStatistics Statistics = new OperationStatistics();

        /// <summary>
        /// An optional factory for the log. The Log getter calls it once and then clears it.
        /// </summary>
        private       Func<ILog>    _getLog;
        private       ILog          _log;
        /// <summary>
        /// Held weakly so a child does not keep its parent alive. Once the parent is collected,
        /// Parent returns null and the chain description shows only this id.
        /// </summary>
        private       WeakReference<Operation>         _parentOperation;
        /// <summary>
        /// Set from 0 to 1 exactly once by Publish, which picks the one call that writes the start
        /// line.
        /// </summary>
        private       int           _startMessageLogged;
        private static OperationsSettings _settings;
        private readonly Stopwatch _timer = new Stopwatch();

        public Operation(
            string message,
            long itemsCount = 0,
            ReportLogModes reportLogMode = ReportLogModes.StartAndFinish,
            LogLevel logLevel = LogLevel.Info,
            ILog log = null,
            bool delayedPublish = false) {
            // Unlike the other constructor, this one falls back to AppWorkingOperation.Instance
            // when the thread has no current operation, so a top-level operation can still get a
            // parent here.
            var parent = _currentOperation ?? AppWorkingOperation.Instance;
            _currentOperation = this;
            if (parent != null)
                SetParentOperation(parent);
            Message = message;
            ItemsCount = itemsCount;
            LogLevel = logLevel;
            Id = this.GetNextId();
            ReportLogMode = reportLogMode;
            _log = log ?? SharedLog;
            this._timer.Start();
            // With delayedPublish the start line is held back until Publish is called directly or
            // the first enabled level method calls PublishIfNotPublished. Until then Dispose
            // writes no finish line.
            if(!delayedPublish)
                Publish();
        }

        public Operation(
            string message,
            ReportLogModes reportLogMode,
            LogLevel logLevel = LogLevel.Info,
            Func<ILog> getLog = null,
            bool delayedPublish = false) {
            // There is no fallback parent here, so an operation created with no current one has an
            // id chain of its own id only.
            var parent = _currentOperation;
            _currentOperation = this;
            if (parent != null)
                SetParentOperation(parent);
            Message = message;
            LogLevel = logLevel;
            // The factory is not called here. It runs the first time Log is read, for example by
            // Publish or an Is*Enabled check.
            _getLog = getLog;
            Id = this.GetNextId();
            ReportLogMode = reportLogMode;
            this._timer.Start();
            if (!delayedPublish)
                Publish();
        }

        /// <summary>
        /// Any level outside the four handled cases maps to the DEBUG tag.
        /// </summary>
        private static string GetLogLevelReportString(LogLevel logLevel) {
            switch (logLevel) {
                case LogLevel.Fatal:
                return FatalReportMessage;
                case LogLevel.Error:
                return ErrorReportMessage;
                case LogLevel.Warn:
                return WarnReportMessage;
                case LogLevel.Info:
                return InfoReportMessage;
            }
            return DebugReportMessage;
        }

        public bool IsPublished { get; private set; }
        public bool WriteStatisticsOnFinished { get; set; }

        public static ILog SharedLog {
            // Built lazily from Settings on first read. Assigning null makes the next read build
            // it again.
            get { return _sharedLog ?? (_sharedLog = Settings.GetLog<Operation>()); }
            set { _sharedLog = value; }
        }

        public static Operation Current {
            get { return _currentOperation; }
            set { _currentOperation = value; }
        }

        public string Message {
            get;
            set;
        }
        public LogLevel LogLevel { get; }
        public long Id { get; }
        public ReportLogModes ReportLogMode {
            get;
            set;
        }

        /// <summary>
        /// Shows at most one level of nesting. Id 7 under id 3 gives "[7] &lt;&lt; [3]", and with
        /// no live parent it gives just "[7]".
        /// </summary>
        protected string OperationsChainDescription {
            get {
                var result = "[" + Id + "]";
                if (_parentOperation != null) {
                    Operation parent;
                    if (_parentOperation.TryGetTarget(out parent))
                        result += " << [" + parent.Id + "]";
                }
                return result;
            }
        }

        public static OperationsSettings Settings {
            // Created with default settings on first read if none was assigned.
            get { return _settings ?? (_settings = new OperationsSettings()); }
            set { _settings = value; }
        }

        public Operation Parent {
            get {
                if (_parentOperation == null)
                    return null;
                Operation target;
                this._parentOperation.TryGetTarget(out target);
                return target;
            }
        }

        /// <summary>
        /// Количество обработанных \ попытанных операций, если <> 0
        /// </summary>
        public long ItemsCount {
            get;
            set;
        }

        /// <summary>
        /// The current-slot restore comes first and swallows any exception, so the finish logging
        /// and statistics below still run. The timer keeps running, so the reported time is the
        /// time up to this call.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                // TryGetTarget writes straight into the thread-static slot, so a live parent
                // becomes current again. A collected parent leaves the slot null, as does having
                // no parent.
                if (_parentOperation == null || !this._parentOperation.TryGetTarget(out _currentOperation))
                    _currentOperation = null;
            }
            catch (Exception) { }
            if(this.ReportLogMode.HasFlag(ReportLogModes.Finish) && IsPublished)
            {
                var message = GetFinishLogMessage();
                Log.Write(LogLevel, message);
                // The log gets the finish line first, then Report echoes the same text with the
                // level tag.
                Report(GetLogLevelReportString(LogLevel), message);
            }
            // ItemsCount is passed along with the elapsed time, so counts set during the work
            // reach the statistics.
            if(Settings.AllowCollectStatistics) StatisticsItem?.Increment(this._timer.Elapsed, this.ItemsCount);
            if(this.WriteStatisticsOnFinished)
                Statistics.Report();
            // Marks the operation as published even if it never was, so a later
            // PublishIfNotPublished call does not write a start line.
            OnPublished();
        }

        public ILog Log {
            get {
                if(_log != null)
                    return _log;
                // If the factory returns null, the fallback below stores SharedLog, so the factory
                // is never called again.
                if(_getLog != null) {
                    _log = this._getLog();
                    _getLog = null;
                }
                return _log ?? (_log = SharedLog);
            }
        }
        public StatisticsItem StatisticsItem { get; private set; }

        /// <summary>
        /// A console line looks like "[14:03:07.1234] INFO     : text". Without console reporting,
        /// the text goes to Debug.WriteLine, which writes only in builds with DEBUG defined.
        /// </summary>
        public static void Report(string messageType, string message) {
            if(Settings.AllowReportToConsole) {
                Settings.ReportToConsole($"[{DateTime.Now:HH:mm:ss.ffff}] {messageType}: {message}");
            }
            else {
                System.Diagnostics.Debug.WriteLine(messageType + ": " + message);
            }
        }
        public void SetParentOperation(Operation parentOperation) {
            _parentOperation = new WeakReference<Operation>(parentOperation);
        }
        public void Publish() {
            // Interlocked.Exchange returns the old value. Only the first caller, even among
            // concurrent ones, sees 0 and writes the start line. Every later call writes a
            // progress line, and only when the mode has the Publish flag.
            var logStart = Interlocked.Exchange(ref _startMessageLogged, 1) == 0;
            if(logStart) {
                if(Settings.AllowCollectStatistics)
                    this.StatisticsItem = Statistics.RegisterInStatistics(this, null);
                if(this.ReportLogMode.HasFlag(ReportLogModes.Start)) {
                    var message = GetStartLogMessage();
                    this.Log?.Write(this.LogLevel, message);
                    Report(GetLogLevelReportString(LogLevel), message);
                }
            }
            else if(this.ReportLogMode.HasFlag(ReportLogModes.Publish)) {
                var message = GetPublishLogMessage();
                this.Log?.Write(this.LogLevel, message);
                Report(GetLogLevelReportString(LogLevel), message);
            }
            OnPublished();
        }

        protected virtual string GetFinishLogMessage() {
            var message = GetMessage().EscapeBraces();
            // When a start line was written, the closing line uses the Finish layout. Otherwise
            // this is the only line, so it uses the OneRow layout. Both end with the id chain and
            // elapsed time, for example "... [5] << [2] 12.345".
            return this.ReportLogMode.HasFlag(ReportLogModes.Start) ? string.Format("{0} {1} {2}", Settings.Finish(message + GetItemsCountMessage()), this.OperationsChainDescription,  GetElapsed()) :
                string.Format("{0} {1} {2}", Settings.OneRow(message + GetItemsCountMessage()), this.OperationsChainDescription,  GetElapsed());
        }
        public string GetMessage() {
            return GetMessageInternal();
        }
        /// <summary>
        /// Returns the same text as GetMessage unless a derived class overrides it. Overriding
        /// GetMessageInternal changes both at once.
        /// </summary>
        public virtual string GetOperationName() {
            return GetMessageInternal();
        }

        protected virtual string GetMessageInternal() {
            return Message;
        }

        private string GetPublishLogMessage() {
            var message = GetMessage().EscapeBraces();
            return string.Format("{0} {1} {2}", Settings.Publish(message + GetItemsCountMessage()), this.OperationsChainDescription,  GetElapsed());
        }
        public string GetPublishLogMessage(string format, params object[] args) {
            // The caller's format is filled in first, then the result is put into the outer format
            // as an argument. The caller's text is never parsed as a format a second time.
            var message = format.F(args).EscapeBraces();
            return string.Format("{0} {1} {2}", Settings.Publish(message + GetItemsCountMessage()), this.OperationsChainDescription,  GetElapsed());
        }

        private string GetStartLogMessage() {
            var message = GetMessage().EscapeBraces();
            // The start line carries no elapsed time. It uses the Start layout when a finish line
            // will follow, and OneRow when this is the only line.
            return this.ReportLogMode.HasFlag(ReportLogModes.Finish) ?
                $"{Settings.Start(message + GetItemsCountMessage())} {OperationsChainDescription}" :
                $"{Settings.OneRow(message + GetItemsCountMessage())} {OperationsChainDescription}";
        }


        private string GetItemsCountMessage() {
            // An ItemsCount of 42 gives " x42". Zero or a negative count adds nothing.
            return this.ItemsCount > 0 ? " x" + this.ItemsCount : "";
        }

        private string GetElapsed() {
            return GetElapsedString(this._timer.Elapsed);
        }

        /// <summary>
        /// Precision drops as the time grows. 12.3456 s gives "12.345", 5 min 7.25 s gives
        /// "05:07.2", 2 h 3 min 4 s gives "2:03:04", and 1 day 2 h gives "26:00:00".
        /// </summary>
        private string GetElapsedString(TimeSpan elapsed) {
            // Custom TimeSpan formats need literal separators escaped, hence the backslashes
            // before dots and colons.
            if(elapsed.TotalMinutes < 1)
                return elapsed.ToString("ss\\.fff");
            if(elapsed.TotalHours < 1)
                return elapsed.ToString("mm\\:ss\\.f");
            // Total hours are printed as a number, so values past 24 hours do not wrap into days.
            return (int)elapsed.TotalHours + elapsed.ToString("\\:mm\\:ss");
        }

        private long GetNextId()
        {
            // The first id handed out is 1.
            return Interlocked.Increment(ref _idCounter);
        }

        protected virtual void OnPublished() {
            IsPublished = true;
        }

        /// <summary>
        /// Each of these reads Log, so the lazy log factory runs here if it has not run yet.
        /// </summary>
        public bool IsDebugEnabled => Log.IsDebugEnabled;
        public bool IsInfoEnabled => Log.IsInfoEnabled;
        public bool IsWarnEnabled => Log.IsWarnEnabled;
        public bool IsErrorEnabled => Log.IsErrorEnabled;
        public bool IsFatalEnabled => Log.IsFatalEnabled;

        /// <summary>
        /// Ensures the start line comes before the first message of an operation created with
        /// delayedPublish.
        /// </summary>
        private void PublishIfNotPublished() {
            if(!IsPublished)
                Publish();
        }

        public void Fatal<T>(T message) {
            // The exception check is done outside the level test because statistics are recorded
            // even when the fatal level is disabled.
            Exception ex = message as Exception;
            if(IsFatalEnabled) {
                PublishIfNotPublished();
                // For an exception, the text comes from GetAllMessages. For anything else, it
                // comes from ToStringOrEmpty.
                var text = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages() ;
                var textOut = GetPublishLogMessage("{0}", text);
                Report(FatalReportMessage, textOut);
                this.Log.Fatal(textOut);
            }
            if(Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(ex == null ? message.ToStringOrEmpty() : ex.GetType().Name);
        }

        public void Fatal<T>(Exception exception, T message) {
            if(IsFatalEnabled) {
                PublishIfNotPublished();
                var text = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());
                Report(FatalReportMessage, text);
                // The log gets the exception and the caller's raw message. Only Report gets the
                // decorated line with chain and elapsed time.
                this.Log.Fatal(exception,message);
            }
            if (Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(message.ToStringOrEmpty());
        }

        public void Fatal(string format, params object[] args) {
            if(IsFatalEnabled) {
                PublishIfNotPublished();
                // The parameter is overwritten, so statistics below get the full decorated line
                // when the level is enabled and the raw format when it is not.
                format = GetPublishLogMessage(format, args);
                Report(FatalReportMessage, format);
                this.Log.Fatal(format);
            }
            if (Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(format);
        }

        public void Fatal(Exception exception, string format, params object[] args)
        {
          if (IsFatalEnabled)
          {
            PublishIfNotPublished();
            // The caller's arguments are filled into the format first, then joined with the
            // exception's messages as "text: messages".
            format = GetPublishLogMessage("{0}: {1}", format.F(args), exception.GetAllMessages());
            Report(FatalReportMessage, format);
            this.Log.Fatal(exception, format);
          }
          if (Settings.AllowCollectStatistics)
            this.StatisticsItem?.Error(exception.GetType().Name);
        }

        public void Error<T>(T message) {
            Exception ex = message as Exception;
            if(IsErrorEnabled) {
                PublishIfNotPublished();
                var text = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var textOut = GetPublishLogMessage("{0}", text);
                Report(ErrorReportMessage, textOut);
                this.Log.Error(textOut);
            }
            if (Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(ex == null ? message.ToStringOrEmpty() : ex.GetType().Name);
        }

        public void Error<T>(Exception exception, T message) {
            if(IsErrorEnabled) {
                PublishIfNotPublished();
                var text = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());
                Report(ErrorReportMessage, text);
                // As with Fatal, the log gets the undecorated message and the exception object,
                // while Report shows the decorated line.
                Log.Error(exception,message);
            }
            if (Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(exception.GetType().Name);
        }

        public void Error(string format, params object[] args) {
            if(IsErrorEnabled) {
                PublishIfNotPublished();
                // As in Fatal, statistics below see the decorated line only when the error level
                // is enabled.
                format = GetPublishLogMessage(format, args);
                Report(ErrorReportMessage, format);
                Log.Error(format);
            }
            if (Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(format);
        }

        public void Error(Exception exception, string format, params object[] args) {
            if(IsErrorEnabled) {
                PublishIfNotPublished();
                format = GetPublishLogMessage("{0}: {1}", format.F(args), exception.GetAllMessages());
                Report(ErrorReportMessage, format);
                Log.Error(exception, format);
            }
            if (Settings.AllowCollectStatistics)
                this.StatisticsItem?.Error(exception.GetType().Name);
        }

        /// <summary>
        /// Debug, Warn and Info record nothing in statistics. Only Fatal and Error count toward
        /// error totals.
        /// </summary>
        public void Debug<T>(T message) {
            if(IsDebugEnabled) {
                PublishIfNotPublished();
                Exception ex = message as Exception;
                var text = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var textOut = GetPublishLogMessage("{0}", text);
                Report(DebugReportMessage, textOut);
                Log.Debug(textOut);
            }
        }

        public void Debug<T>(Exception exception, T message) {
            if(IsDebugEnabled) {
                PublishIfNotPublished();
                var text = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());
                Report(DebugReportMessage, text);
                // The log receives the raw message. The decorated text goes only to Report.
                Log.Debug(exception,message);
            }
        }

        public void Debug(string format, params object[] args) {
            if(IsDebugEnabled) {
                PublishIfNotPublished();
                format = GetPublishLogMessage(format, args);
                Report(DebugReportMessage, format);
                Log.Debug(format);
            }
        }

        public void Debug(Exception exception, string format, params object[] args) {
            if(IsDebugEnabled) {
                PublishIfNotPublished();
                // The caller's arguments are applied before the text is joined with the
                // exception's messages.
                format = GetPublishLogMessage("{0}: {1}", format.F(args), exception.GetAllMessages());
                Report(DebugReportMessage, format);
                Log.Debug(exception, format);
            }
        }

        public void Warn<T>(T message) {
            if(IsWarnEnabled) {
                PublishIfNotPublished();
                Exception ex = message as Exception;
                // For an exception, the text comes from GetAllMessages. For anything else, it
                // comes from ToStringOrEmpty.
                var text = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var textOut = GetPublishLogMessage("{0}", text);
                Report(WarnReportMessage, textOut);
                Log.Warn(textOut);
            }
        }

        public void Warn<T>(Exception exception, T message) {
            if(IsWarnEnabled) {
                PublishIfNotPublished();
                var text = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());
                Report(WarnReportMessage, text);
                // The log receives the raw message and the exception. The decorated text goes only
                // to Report.
                Log.Warn(exception,message);
            }
        }

        public void Warn(string format, params object[] args) {
            if(IsWarnEnabled) {
                PublishIfNotPublished();
                format = GetPublishLogMessage(format, args);
                Report(WarnReportMessage, format);
                Log.Warn(format);
            }
        }

        public void Warn(Exception exception, string format, params object[] args) {
            if(IsWarnEnabled) {
                PublishIfNotPublished();
                // The caller's arguments are applied before the text is joined with the
                // exception's messages.
                format = GetPublishLogMessage("{0}: {1}", format.F(args), exception.GetAllMessages());
                Report(WarnReportMessage, format);
                Log.Warn(exception, format);
            }
        }

        public void Info<T>(T message) {
            if(IsInfoEnabled) {
                PublishIfNotPublished();
                Exception ex = message as Exception;
                // For an exception, the text comes from GetAllMessages. For anything else, it
                // comes from ToStringOrEmpty.
                var text = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var textOut = GetPublishLogMessage("{0}", text);
                Report(InfoReportMessage, textOut);
                Log.Info(textOut);
            }
        }

        public void Info<T>(Exception exception, T message) {
            if(IsInfoEnabled) {
                PublishIfNotPublished();
                var text = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());
                Report(InfoReportMessage, text);
                // The log receives the raw message and the exception. The decorated text goes only
                // to Report.
                Log.Info(exception,message);
            }
        }

        public void Info(string format, params object[] args) {
            if(IsInfoEnabled) {
                PublishIfNotPublished();
                // The parameter is reused for the decorated line that both Report and the log
                // receive.
                format = GetPublishLogMessage(format, args);
                Report(InfoReportMessage, format);
                Log.Info(format);
            }
        }

        public void Info(Exception exception, string format, params object[] args) {
            if(IsInfoEnabled) {
                PublishIfNotPublished();
                // The caller's arguments are applied before the text is joined with the
                // exception's messages.
                format = GetPublishLogMessage("{0}: {1}", format.F(args), exception.GetAllMessages());
                Report(InfoReportMessage, format);
                Log.Info(exception, format);
            }
        }
    }
}
