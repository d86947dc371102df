using System;
using System.Collections.Concurrent;
using System.Threading;
using Operations.Logger;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Events;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.SharedEverywhere;

namespace VALSAFEN.Client.Core.Upload
{
    /// <summary>
    /// Keeps a backup within the account's space, as a listener of the engine: before an upload
    /// starts, its bytes are added to what the account used when the run began; past the
    /// account's limit the run is cancelled and <see cref="IsOverlimit"/> set (reported as
    /// AccountSizeExceededException). An account that may upload over its size, or has no known
    /// limit, is not held back.
    /// </summary>
    public class LimitedUpload : IFileEventListener
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<LimitedUpload>();

        private readonly CancellationTokenSource cancelSource;
        private readonly Func<IInfiniscaleAccount> accountInfo;
        private readonly long usedAtStart;
        private readonly ConcurrentDictionary<IProgressItem, long> uploads = new ConcurrentDictionary<IProgressItem, long>();
        private long reserved;
        private volatile bool overlimit;

        public LimitedUpload(CancellationTokenSource cancelSource, Func<IInfiniscaleAccount> accountInfo)
        {
            if (cancelSource == null)
                throw new ArgumentNullException(nameof(cancelSource));
            if (accountInfo == null)
                throw new ArgumentNullException(nameof(accountInfo));

            this.cancelSource = cancelSource;
            this.accountInfo = accountInfo;
            var account = accountInfo();
            usedAtStart = account?.UsedSpace ?? 0;
            // Space used up to the limit leaves nothing for another file.
            var limit = Limit(account);
            overlimit = usedAtStart >= limit;
        }

        public bool IsOverlimit => overlimit;

        public void OnProgress(IProgressItem item)
        {
            if (item.OperationName != BackupEngine.BackupOperationName)
                return;

            long size;
            if (item.IsCompleted)
            {
                // Nothing of a failed upload stays on the service.
                if ((item.IsCancelled || item.Exception != null) && uploads.TryRemove(item, out size))
                    Interlocked.Add(ref reserved, -size);
                return;
            }
            if (!uploads.TryAdd(item, item.Progress.Total))
                return;

            var total = Interlocked.Add(ref reserved, item.Progress.Total);
            var limit = Limit(accountInfo());
            if (usedAtStart + total > limit && !overlimit)
            {
                overlimit = true;
                log.Warn("Upload of {0} would pass the account's limit ({1} used, {2} in this run, limit {3}); the backup stops",
                    item.SourcePath, usedAtStart.ToSizeString(), total.ToSizeString(), limit.ToSizeString());
                cancelSource.Cancel();
            }
        }

        public void OnSkipped(string path)
        {
        }

        public void OnHashCalculated(IProtectRecord record)
        {
        }

        public void OnUnchanged(IProtectRecord record)
        {
        }

        public void OnProtected(IProtectRecord record)
        {
        }

        private static long Limit(IInfiniscaleAccount account)
        {
            return account == null || account.AllowUploadOverAccountSize || account.AccountLimit <= 0 ? long.MaxValue : account.AccountLimit;
        }
    }
}
