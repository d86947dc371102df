using System;
using System.Threading;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Engine.Events;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>
    /// Counts a backup run as a listener of the engine's events (called from its workers at the
    /// same time). The run counts as cancelled when the token is, unless
    /// <see cref="ResetCanceledState"/> says the stop was not the user's.
    /// </summary>
    public class BackupStatistics : IBackupStatistics, IFileEventListener, IFileErrorListener
    {
        private readonly CancellationToken token;
        private readonly FailedFiles failed = new FailedFiles();
        private int transferedCount, unchangedCount, skippedCount, removedCount;
        private long transferedSize, transferedUncompressedSize;
        private volatile bool canceledStateReset;
        private DateTime? endTimeUtc;
        private Exception error;

        public BackupStatistics(CancellationToken token)
        {
            this.token = token;
            StartTimeUtc = DateTime.UtcNow;
        }

        public DateTime StartTimeUtc { get; }
        public DateTime? EndTimeUtc => endTimeUtc;
        public TimeSpan Duration => (endTimeUtc ?? DateTime.UtcNow) - StartTimeUtc;
        public bool IsCancelled => !canceledStateReset && token.IsCancellationRequested;
        public bool IsFailed => error != null;
        public Exception Error => error;
        public int TotalTransferedCount => Volatile.Read(ref transferedCount);
        public long TotalTransferedSize => Interlocked.Read(ref transferedSize);
        public long TotalTransferedUncompressedSize => Interlocked.Read(ref transferedUncompressedSize);
        public int TotalUnchangedCount => Volatile.Read(ref unchangedCount);
        public int TotalSkippedCount => Volatile.Read(ref skippedCount);
        public int TotalFailedCount => failed.TotalCount;
        public int TotalRemovedCount => Volatile.Read(ref removedCount);
        public int TotalProcessedCount => TotalTransferedCount + TotalUnchangedCount + TotalFailedCount;
        public IFailedFiles FilesFailed => failed;

        /// <summary>Ends the run, with the error that stopped it or null.</summary>
        public void SetCompleted(Exception exception)
        {
            error = exception;
            endTimeUtc = DateTime.UtcNow;
        }

        public void ResetCanceledState() => canceledStateReset = true;

        /// <summary>A file the clean-up policy removed from the backup.</summary>
        public void OnRemoved(IProtectRecord record) => Interlocked.Increment(ref removedCount);

        public void OnSkipped(string path) => Interlocked.Increment(ref skippedCount);

        public void OnHashCalculated(IProtectRecord record)
        {
        }

        public void OnUnchanged(IProtectRecord record) => Interlocked.Increment(ref unchangedCount);

        public void OnProtected(IProtectRecord record)
        {
            Interlocked.Increment(ref transferedCount);
            Interlocked.Add(ref transferedUncompressedSize, record.Size);
        }

        /// <summary>The bytes of an upload count once it has completed.</summary>
        public void OnProgress(IProgressItem item)
        {
            if (item.OperationName == BackupEngine.BackupOperationName && item.IsCompleted && !item.IsCancelled && item.Exception == null)
                Interlocked.Add(ref transferedSize, item.Progress.Total);
        }

        public void OnFailed(string path, Exception exception) => failed.Add(path, exception);
    }
}
