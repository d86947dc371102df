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
    /// The clean-up of files deleted from disk, run after a full backup. Every file protect.db
    /// holds is looked for on disk: a file first seen gone gets its deleteDate, a file that is
    /// back loses it. When the user has clean-up on, a file gone for the chosen days or more
    /// is removed from this computer's backup on the service and from protect.db (unless the
    /// account does not allow deleting backup data). Each removal is reported on
    /// <see cref="FileEvents"/> as progress of the <see cref="OperationName"/> operation, and
    /// counted in the run's statistics.
    /// </summary>
    public class FileFolderRetentionPolicy
    {
        private static readonly ILog log = System.Context.I.LogManager.GetLog<FileFolderRetentionPolicy>();

        public const string OperationName = "Clean up";

        /// <summary>Files removed with one call to the service.</summary>
        public const int BatchSize = 100;

        private readonly IRetentionPolicySession session;
        private readonly IProtectRepository repository;
        private readonly BackupStatistics statistics;

        public FileFolderRetentionPolicy(IRetentionPolicySession session, IProtectRepositoryDatabase database, BackupStatistics statistics)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (database == null)
                throw new ArgumentNullException(nameof(database));
            if (statistics == null)
                throw new ArgumentNullException(nameof(statistics));

            this.session = session;
            this.statistics = statistics;
            repository = new ProtectRepository(database);
        }

        public FileEventBroker FileEvents { get; } = new FileEventBroker();

        public void ApplyRemoveDeletedPolicy(CancellationToken token)
        {
            var now = DateTime.UtcNow;
            var enabled = session.RemoveDeletedFilesEnabled;
            var days = session.RemoveDeletedFilesAfterDays;
            var expired = new List<IProtectRecord>();

            foreach (var record in repository.All())
            {
                token.ThrowIfCancellationRequested();
                if (File.Exists(record.FullPath))
                {
                    if (record.DeleteDate.HasValue)
                        repository.SetDeleteDate(record.Id, null);
                }
                else if (!record.DeleteDate.HasValue)
                {
                    repository.SetDeleteDate(record.Id, now);
                }
                else if (enabled && record.DeleteDate.Value.AddDays(days) <= now)
                {
                    expired.Add(record);
                }
            }

            if (expired.Count == 0)
                return;

            var account = session.AccountInfo;
            if (account != null && !account.DeleteBackupDataEnabled)
            {
                log.Info("{0} files deleted over {1} days ago stay in the backup: the account does not allow deleting backup data", expired.Count, days);
                return;
            }

            log.Info("Removing {0} files deleted over {1} days ago from the backup", expired.Count, days);
            for (var i = 0; i < expired.Count; i += BatchSize)
                Remove(expired.Skip(i).Take(BatchSize).ToList(), token);
        }

        /// <summary>
        /// Removes one batch from the service, then from protect.db. A batch the service fails to
        /// remove is reported failed and kept for the next run.
        /// </summary>
        private void Remove(List<IProtectRecord> batch, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var items = batch.Select(r => new RemovalProgress(r.FullPath, FileEvents.RaiseProgress)).ToList();
            items.ForEach(item => item.Report());
            try
            {
                session.BackupServer.DeleteFiles(batch.Select(r => r.FullPath), token);
            }
            catch (OperationCanceledException e)
            {
                items.ForEach(item => item.Finish(e));
                throw;
            }
            catch (Exception e)
            {
                log.Warn(e, "Files could not be removed from the backup");
                items.ForEach(item => item.Finish(e));
                foreach (var record in batch)
                    FileEvents.RaiseFailed(record.FullPath, e);
                return;
            }

            for (var i = 0; i < batch.Count; i++)
            {
                repository.Delete(batch[i].FolderPath, batch[i].FileName);
                statistics.OnRemoved(batch[i]);
                items[i].Finish(null);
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
            public ProgressValue Progress => new ProgressValue(IsCompleted && Exception == null && !IsCancelled ? 1 : 0, 1);
            public ProgressUnit ProgressUnit => ProgressUnit.File;
            public bool IsCompleted { get; private set; }
            public bool IsCancelled { get; private set; }
            public Exception Exception { get; private set; }

            public void Report() => report(this);

            public void Finish(Exception e)
            {
                IsCancelled = e is OperationCanceledException;
                Exception = IsCancelled ? null : e;
                IsCompleted = true;
                report(this);
            }
        }
    }
}
