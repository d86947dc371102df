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
    /// Keeps a backup within the account's space. It listens to the engine: before an upload
    /// starts, the bytes it will send are added to what the account used when the run began; when
    /// that passes the account's limit the run is cancelled and <see cref="IsOverlimit"/> is set,
    /// which the caller reports as AccountSizeExceededException. An account that may upload over
    /// its size, or whose limit is not known, is not held back.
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
            overlimit = limit.HasValue && usedAtStart >= limit.Value;
            if (overlimit)
                log.Warn("The account's space is used up: {0} of {1}", usedAtStart.ToSizeString(), limit.Value.ToSizeString());
        }

        /// <summary>The upload was (or would be) over the account's limit.</summary>
        public bool IsOverlimit => overlimit;

        /// <summary>Bytes of the run's uploads, started or done, that count against the limit.</summary>
        public long UploadedSize => Interlocked.Read(ref reserved);

        public void OnProgress(IProgressItem item)
        {
            if (item.OperationName != BackupEngine.BackupOperationName)
                return;

            if (item.IsCompleted && (item.IsCancelled || item.Exception != null))
            {
                // Nothing of a failed upload stays on the service.
                long size;
                if (uploads.TryRemove(item, out size))
                    Interlocked.Add(ref reserved, -size);
                return;
            }

            if (item.IsCompleted || !uploads.TryAdd(item, item.Progress.Total))
                return;

            var total = Interlocked.Add(ref reserved, item.Progress.Total);
            var limit = Limit(accountInfo());
            if (limit.HasValue && usedAtStart + total > limit.Value && !overlimit)
            {
                overlimit = true;
                log.Warn("Upload of {0} would pass the account's limit: {1} used, {2} in this run, limit {3}; the backup stops",
                    item.SourcePath, usedAtStart.ToSizeString(), total.ToSizeString(), limit.Value.ToSizeString());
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

        /// <summary>The bytes the account may hold, or null when it is not held to a limit.</summary>
        private static long? Limit(IInfiniscaleAccount account)
        {
            if (account == null || account.AllowUploadOverAccountSize || account.AccountLimit <= 0)
                return null;
            return account.AccountLimit;
        }
    }
}
