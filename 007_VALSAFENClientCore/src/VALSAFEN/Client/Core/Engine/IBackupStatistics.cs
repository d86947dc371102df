using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>
    /// What one backup run did, counted from the engine's file events: read while the run goes
    /// on (the counters label) and after it (progress row, statistics window, e-mail report,
    /// monitoring).
    /// </summary>
    public interface IBackupStatistics
    {
        DateTime StartTimeUtc { get; }

        /// <summary>When the run ended; null while it runs.</summary>
        DateTime? EndTimeUtc { get; }

        /// <summary>Time the run took, or has taken so far.</summary>
        TimeSpan Duration { get; }

        bool IsCompleted { get; }

        /// <summary>The run was stopped by its cancellation (not by an error).</summary>
        bool IsCancelled { get; }

        /// <summary>The run as a whole ended with an error (<see cref="Error"/>).</summary>
        bool IsFailed { get; }

        Exception Error { get; }

        /// <summary>Files uploaded and registered with the service.</summary>
        int TotalTransferedCount { get; }

        /// <summary>Bytes sent to the service for them (encrypted).</summary>
        long TotalTransferedSize { get; }

        /// <summary>Size of the uploaded files on disk.</summary>
        long TotalTransferedUncompressedSize { get; }

        /// <summary>Files found as they were at their last backup.</summary>
        int TotalUnchangedCount { get; }

        long TotalUnchangedSize { get; }

        /// <summary>Entries the filter left out.</summary>
        int TotalSkippedCount { get; }

        /// <summary>Files that could not be backed up.</summary>
        int TotalFailedCount { get; }

        /// <summary>Files removed from the backup by the clean-up (retention) policy.</summary>
        int TotalRemovedCount { get; }

        /// <summary>Files the run dealt with: uploaded, unchanged or failed.</summary>
        int TotalProcessedCount { get; }

        IFailedFiles FilesFailed { get; }
    }

    /// <summary>The files that failed: all are counted, the first ones are kept with their error.</summary>
    public interface IFailedFiles : IEnumerable<IFailedFile>
    {
        int TotalCount { get; }
    }

    public interface IFailedFile
    {
        string Path { get; }

        Exception Error { get; }

        DateTime TimeUtc { get; }
    }
}
