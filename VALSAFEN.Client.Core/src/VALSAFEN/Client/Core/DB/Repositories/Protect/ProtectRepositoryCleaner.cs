using System;
using System.Collections.Generic;
using System.Threading;
using Operations.Logger;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.DB.Repositories.Protect
{
    /// <summary>
    /// Forgets the files that the service no longer holds for this computer (deleted on the
    /// service, e.g. from another device), so that the next backup uploads them again. The
    /// service's list of deleted files is read page by page from where the last reading stopped
    /// (kept in protect.db's Config table).
    /// </summary>
    public class ProtectRepositoryCleaner
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<ProtectRepositoryCleaner>();

        private readonly IRecoverServer recoverServer;
        private readonly IAppInfo appInfo;
        private readonly IProtectRepository repository;
        private readonly int batchSize;
        private readonly CancellationToken token;

        public ProtectRepositoryCleaner(IRecoverServer recoverServer, IAppInfo appInfo, IProtectRepository repository, int batchSize, CancellationToken token)
        {
            if (recoverServer == null)
                throw new ArgumentNullException(nameof(recoverServer));
            if (appInfo == null)
                throw new ArgumentNullException(nameof(appInfo));
            if (repository == null)
                throw new ArgumentNullException(nameof(repository));

            this.recoverServer = recoverServer;
            this.appInfo = appInfo;
            this.repository = repository;
            this.batchSize = batchSize > 0 ? batchSize : 1000;
            this.token = token;
        }

        /// <summary>Returns how many records were dropped.</summary>
        public int Cleanup()
        {
            var position = repository.GetCloudDeletedPosition();
            DateTime? lastDate = position?.Item1;
            var lastId = position?.Item2 ?? 0;
            var dropped = 0;

            while (true)
            {
                token.ThrowIfCancellationRequested();
                var page = recoverServer.GetDeletedFilesListPaged(appInfo.ComputerName, lastDate, lastId, batchSize, token);
                if (page == null || page.Result == null || !page.Result.Result)
                {
                    log.Warn("Cannot read the files deleted on the service: {0}", page?.Result?.Message);
                    break;
                }

                foreach (var file in page.DelitedFiles ?? new List<DeletedFileInfo>())
                {
                    if (repository.Delete(file.FolderPath, file.FileName))
                        dropped++;
                }

                var moved = page.LastIid != lastId || page.LastDeletedDate != lastDate;
                lastId = page.LastIid;
                lastDate = page.LastDeletedDate;
                // Nothing was ever deleted while the service gives no date; there is no point to keep.
                if (lastDate.HasValue)
                    repository.SetCloudDeletedPosition(lastDate.Value, lastId);
                if (page.IsLastPage || !moved)
                    break;
            }

            if (dropped > 0)
                log.Info("{0} files deleted on the service were dropped from protect.db", dropped);
            return dropped;
        }
    }
}
