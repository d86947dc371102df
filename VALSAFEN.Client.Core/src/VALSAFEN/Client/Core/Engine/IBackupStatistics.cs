using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>
    /// What one backup run did, counted from the engine's file events. Transfered: uploaded and
    /// registered (size: bytes sent; uncompressed size: the files on disk); skipped: left out by
    /// the filter; removed: taken out of the backup by the clean-up policy.
    /// </summary>
    public interface IBackupStatistics
    {
        DateTime StartTimeUtc { get; }
        DateTime? EndTimeUtc { get; }
        TimeSpan Duration { get; }
        bool IsCancelled { get; }
        /// <summary>The run as a whole ended with <see cref="Error"/>.</summary>
        bool IsFailed { get; }
        Exception Error { get; }
        int TotalTransferedCount { get; }
        long TotalTransferedSize { get; }
        long TotalTransferedUncompressedSize { get; }
        int TotalUnchangedCount { get; }
        int TotalSkippedCount { get; }
        int TotalFailedCount { get; }
        int TotalRemovedCount { get; }
        /// <summary>Uploaded, unchanged or failed.</summary>
        int TotalProcessedCount { get; }
        IFailedFiles FilesFailed { get; }
    }

    /// <summary>Every failed file is counted; the first ones are kept with their error.</summary>
    public interface IFailedFiles : IEnumerable<IFailedFile>
    {
        int TotalCount { get; }
    }

    public interface IFailedFile
    {
        string Path { get; }
        Exception Error { get; }
    }
}
