/*
 * Sends three kinds of reports through the server's SendMonitoringEvent: a start, a finish built
 * from the backup statistics, and a schedule change. Start keeps the auth token and the start
 * task, and StopAsync chains the finish onto that task, so the finish is never sent before the
 * start report has been tried. Every report of one instance carries the same session id, and Send
 * catches and logs any failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Operations.Logger;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Web;

namespace VALSAFEN.Client.Core.Monitoring
{
    /// <summary>
    /// Reports a backup to the central management server: its start, its end with its figures,
    /// and its schedule. Reports go in the background and their failures are only logged, so
    /// monitoring never holds up or fails a backup.
    /// </summary>
    public class Monitoring
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<Monitoring>();

        private readonly IInfiniscaleServer infiniscale;
        private readonly IBackupStatistics statistics;
        private readonly CancellationToken token;
        /// <summary>
        /// Made once per instance, so the start and the finish of one run share it.
        /// </summary>
        private readonly Guid sessionId = Guid.NewGuid();
        private readonly object sync = new object();
        /// <summary>
        /// The pending start report; it is null before Start and after StopAsync, which is how
        /// StopAsync tells that there is nothing to finish.
        /// </summary>
        private Task started;
        /// <summary>
        /// Kept from Start so the finish report carries the same token as the start report.
        /// </summary>
        private string authToken;

        public Monitoring(IInfiniscaleServer infiniscale, IBackupStatistics statistics, CancellationToken token)
        {
            if (infiniscale == null)
                throw new ArgumentNullException(nameof(infiniscale));
            if (statistics == null)
                throw new ArgumentNullException(nameof(statistics));

            this.infiniscale = infiniscale;
            this.statistics = statistics;
            this.token = token;
        }

        public IAppInfo AppInfo { get; set; }

        public bool IsScheduled { get; set; }

        public void Start(string authToken)
        {
            lock (sync)
            {
                this.authToken = authToken;
                started = Task.Run(() => Send(NewEvent(MonitoringEventKind.BackupStarted, authToken)));
            }
        }

        /// <summary>Reports the end of the run after its start; null when it was never started.</summary>
        public Task StopAsync()
        {
            lock (sync)
            {
                var start = started;
                // Cleared under the lock, so a second StopAsync returns null and the finish is
                // sent only once per Start.
                started = null;
                // Runs whether the start report succeeded or not; Send never throws, so the
                // chained task completes normally.
                return start?.ContinueWith(_ => Send(Finished()), TaskScheduler.Default);
            }
        }

        /// <summary>Reports that the schedule was set (IsScheduled) or removed.</summary>
        public void BackupConfigured(string authToken)
        {
            // Independent of Start and StopAsync: it goes at once in the background, with the
            // token passed in rather than the stored one.
            Task.Run(() => Send(NewEvent(MonitoringEventKind.BackupConfigured, authToken)));
        }

        /// <summary>An error wins over a cancel, a cancel over failed files.</summary>
        public static BackupResultStatus StatusOf(IBackupStatistics statistics)
        {
            // Example: IsFailed and IsCancelled both true gives Failed; neither, with
            // TotalFailedCount 2, gives CompletedWithErrors; neither, with 0, gives Succeeded.
            if (statistics.IsFailed)
                return BackupResultStatus.Failed;
            if (statistics.IsCancelled)
                return BackupResultStatus.Cancelled;
            return statistics.TotalFailedCount > 0 ? BackupResultStatus.CompletedWithErrors : BackupResultStatus.Succeeded;
        }

        private MonitoringEvent Finished()
        {
            var e = NewEvent(MonitoringEventKind.BackupFinished, authToken);
            e.Status = StatusOf(statistics);
            e.StartTimeUtc = statistics.StartTimeUtc;
            // A run that has no end time yet is reported as ending now.
            e.EndTimeUtc = statistics.EndTimeUtc ?? DateTime.UtcNow;
            e.TransferredCount = statistics.TotalTransferedCount;
            e.TransferredSize = statistics.TotalTransferedSize;
            e.TransferredUncompressedSize = statistics.TotalTransferedUncompressedSize;
            e.UnchangedCount = statistics.TotalUnchangedCount;
            e.SkippedCount = statistics.TotalSkippedCount;
            e.FailedCount = statistics.TotalFailedCount;
            e.RemovedCount = statistics.TotalRemovedCount;
            e.ErrorMessage = statistics.Error?.Message;
            return e;
        }

        private MonitoringEvent NewEvent(MonitoringEventKind kind, string authToken)
        {
            // Read once, so a concurrent change of AppInfo cannot mix two values in one event;
            // with none set, the app fields stay null and InstallationId is Guid.Empty.
            var app = AppInfo;
            return new MonitoringEvent
            {
                Kind = kind,
                Login = infiniscale.Credentials?.Login,
                AuthToken = authToken,
                SessionId = sessionId,
                TimeUtc = DateTime.UtcNow,
                IsScheduled = IsScheduled,
                InstallationId = app?.InstallationId ?? Guid.Empty,
                ComputerName = app?.ComputerName,
                OperatingSystem = app?.OperatingSystem,
                ProductName = app?.ProductName,
                ProductVersion = app?.ProductVersion,
            };
        }

        private void Send(MonitoringEvent e)
        {
            // Any exception, an OperationCanceledException from the constructor's token included,
            // is caught and logged, so the background task never faults.
            try
            {
                infiniscale.SendMonitoringEvent(e, token);
            }
            catch (Exception x)
            {
                log.Warn(x, "Monitoring: {0} could not be sent", e.Kind);
            }
        }
    }
}
