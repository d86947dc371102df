/*
 * Each call walks every protect.db record, first updating deleteDate and then collecting only the
 * records gone long enough, and hands them to Remove in batches of BatchSize. For each file,
 * Remove raises progress on FileEvents before the service call and again after it. Only after the
 * service accepts a batch does Remove delete the rows and count them in statistics. Records are
 * matched to their progress items by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Operations.Logger;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Events;

namespace DorbeVex.Client.Policies.FileFolderPolicy
{
    /// <summary>
    /// The clean-up of files deleted from disk, run after a full backup. A file of protect.db
    /// first seen gone gets its deleteDate, one that is back loses it. With clean-up on, a file
    /// gone for the chosen days is removed from this computer's backup on the service and from
    /// protect.db (unless the account does not allow deleting backup data); each removal is
    /// progress on <see cref="FileEvents"/> and counted in the statistics. A batch the service
    /// fails to remove is reported failed and kept for the next run.
    /// </summary>
    public class FileFolderRetentionPolicy
    {
        private static readonly ILog log = System.Context.I.LogManager.GetLog<FileFolderRetentionPolicy>();

        public const string OperationName = "Clean up";
        public const int BatchSize = 100;

        private readonly IRetentionPolicySession session;
        private readonly IProtectRepository repository;
        private readonly BackupStatistics statistics;

        /// <summary>
        /// The database itself is not checked here; it is wrapped in a new ProtectRepository.
        /// </summary>
        public FileFolderRetentionPolicy(IRetentionPolicySession session, IProtectRepositoryDatabase database, BackupStatistics statistics)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (statistics == null)
                throw new ArgumentNullException(nameof(statistics));

            this.session = session;
            this.statistics = statistics;
            repository = new ProtectRepository(database);
        }

        public FileEventBroker FileEvents { get; } = new FileEventBroker();

        public void ApplyRemoveDeletedPolicy(CancellationToken token)
        {
            // The time is taken once, so every record stamped in this run gets the same deleteDate
            // and every expiry test uses the same moment.
            var now = DateTime.UtcNow;
            var days = session.RemoveDeletedFilesAfterDays;
            var expired = new List<IProtectRecord>();
            foreach (var record in repository.All())
            {
                token.ThrowIfCancellationRequested();
                // A file back on disk loses its deleteDate, so its waiting period starts over if
                // it disappears again.
                if (File.Exists(record.FullPath))
                {
                    // A record first seen gone is only stamped in this run, so it can expire at
                    // the earliest on a later run, even with days 0. Example: gone since 10 days
                    // ago with days 7 means deleteDate plus 7 days lies 3 days back, so the record
                    // is expired.
                    if (record.DeleteDate.HasValue)
                        repository.SetDeleteDate(record.Id, null);
                }
                else if (!record.DeleteDate.HasValue)
                    repository.SetDeleteDate(record.Id, now);
                else if (session.RemoveDeletedFilesEnabled && record.DeleteDate.Value.AddDays(days) <= now)
                    expired.Add(record);
            }

            if (expired.Count == 0)
                return;
            // A null AccountInfo does not block removal. Files kept here keep their deleteDate and
            // are collected again on the next run.
            if (session.AccountInfo != null && !session.AccountInfo.DeleteBackupDataEnabled)
            {
                log.Info("{0} files gone over {1} days stay: the account does not allow deleting backup data", expired.Count, days);
                return;
            }

            log.Info("Removing {0} files gone over {1} days from the backup", expired.Count, days);
            // For example, 250 records give batches 0–99, 100–199 and 200–249. A batch the service
            // rejects does not stop later batches, but cancellation does, because Remove rethrows
            // it.
            for (var i = 0; i < expired.Count; i += BatchSize)
                Remove(expired.Skip(i).Take(BatchSize).ToList(), token);
        }

        private void Remove(List<IProtectRecord> batch, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Items are made in batch order, so items[i] belongs to batch[i] in the loop below.
            var items = batch.Select(r => new RemovalProgress(r.FullPath, FileEvents.RaiseProgress)).ToList();
            // Each file is first reported as started: not completed, with progress 0 of 1.
            items.ForEach(item => item.Finish(null, false));
            try
            {
                session.BackupServer.DeleteFiles(batch.Select(r => r.FullPath), token);
            }
            catch (Exception e)
            {
                // Every item ends completed, either carrying the exception or marked cancelled.
                // The rows keep their deleteDate, so a failed batch is tried again next run.
                items.ForEach(item => item.Finish(e, true));
                if (e is OperationCanceledException)
                    throw;
                log.Warn(e, "Files could not be removed from the backup");
                batch.ForEach(r => FileEvents.RaiseFailed(r.FullPath, e));
                return;
            }

            for (var i = 0; i < batch.Count; i++)
            {
                // Rows are deleted only after the service accepted the whole batch.
                repository.Delete(batch[i].FolderPath, batch[i].FileName);
                statistics.OnRemoved(batch[i]);
                items[i].Finish(null, true);
            }
        }

        /// <summary>The removal of one file, counted in files.</summary>
        private class RemovalProgress : IProgressItem
        {
            private readonly Action<IProgressItem> report;

            public RemovalProgress(string path, Action<IProgressItem> report)
            {
                SourcePath = path;
                this.report = report;
            }

            public string OperationName => FileFolderRetentionPolicy.OperationName;
            public string SourcePath { get; }
            /// <summary>
            /// Progress is 1 of 1 only for a completed item with no error and no cancellation;
            /// started, failed and cancelled items show 0.
            /// </summary>
            public ProgressValue Progress => new ProgressValue(IsCompleted && Exception == null && !IsCancelled ? 1 : 0, 1);
            public ProgressUnit ProgressUnit => ProgressUnit.File;
            public bool IsCompleted { get; private set; }
            public bool IsCancelled { get; private set; }
            public Exception Exception { get; private set; }

            public void Finish(Exception e, bool completed)
            {
                // Cancellation is kept as IsCancelled rather than Exception, so listeners see a
                // cancelled item, not a failed one.
                IsCancelled = e is OperationCanceledException;
                Exception = IsCancelled ? null : e;
                IsCompleted = completed;
                report(this);
            }
        }
    }
}
