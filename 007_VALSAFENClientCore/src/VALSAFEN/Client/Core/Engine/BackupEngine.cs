using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Operations.Logger;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Domain.FileSet.Mac;
using VALSAFEN.Client.Core.Engine.Events;
using VALSAFEN.Client.Core.Engine.Filters;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Upload;
using VALSAFEN.Client.Core.Web;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>
    /// Backs up a file set: walks its files and folders through the filter, and for every file
    /// that is new or changed since protect.db last saw it (size, date or hash differ) encrypts
    /// it with the key's secret, uploads it, registers it with the backup server and records it.
    /// A file that fails is reported and the run goes on; cancelling the token stops the run
    /// with OperationCanceledException.
    /// </summary>
    public class BackupEngine
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<BackupEngine>();

        public const string BackupOperationName = "Backup";

        private readonly IBackupServer backupServer;
        private readonly Restransfer transfer;
        private readonly IProtectRepository repository;
        private readonly CancellationToken token;

        public BackupEngine(IBackupServer backupServer, Restransfer transfer, IProtectRepository repository, CancellationToken token)
        {
            if (backupServer == null)
                throw new ArgumentNullException(nameof(backupServer));
            if (transfer == null)
                throw new ArgumentNullException(nameof(transfer));
            if (repository == null)
                throw new ArgumentNullException(nameof(repository));

            this.backupServer = backupServer;
            this.transfer = transfer;
            this.repository = repository;
            this.token = token;
            ExecutorFactory = new WebExecutorFactory(token);
            Events = new FileEventBroker();
        }

        /// <summary>What takes part in the backup; everything when null.</summary>
        public IFileFilter FileFilter { get; set; }

        /// <summary>How many chunks of one file are uploaded at the same time; one when not set.</summary>
        public int? ParallelChunksCount { get; set; }

        public IFileSystem FileSystem { get; set; } = new DotNetFileSystem();

        /// <summary>Registers uploaded files with the service; a FileProtectorMac when not set.</summary>
        public IFileProtector FileProtector { get; set; }

        /// <summary>Executors of the run's web calls, cancelled with the run.</summary>
        public WebExecutorFactory ExecutorFactory { get; }

        public FileEventBroker Events { get; }

        /// <summary>Where encrypted copies wait for their upload.</summary>
        public string TempFolder { get; set; } = Path.GetTempPath();

        /// <param name="threads">How many files are worked on at the same time; one when not set.</param>
        public void Backup(FileBackupset backupset, IEncKey encKey, int? threads)
        {
            if (backupset == null)
                throw new ArgumentNullException(nameof(backupset));
            if (encKey == null)
                throw new ArgumentNullException(nameof(encKey));

            token.ThrowIfCancellationRequested();
            var protector = FileProtector ?? (FileProtector = new FileProtectorMac(backupServer, ExecutorFactory));
            var encryption = new FileEncryption(encKey.GetSecret(token));
            var workerCount = Math.Max(1, threads ?? 1);
            log.Info("Backup of {0} files and {1} folders with {2} threads", backupset.Files.Count, backupset.Folders.Count, workerCount);

            using (var queue = new BlockingCollection<FileEntry>(workerCount * 4))
            {
                var workers = Enumerable.Range(0, workerCount)
                    .Select(_ => Task.Factory.StartNew(() =>
                    {
                        foreach (var entry in queue.GetConsumingEnumerable())
                        {
                            if (!token.IsCancellationRequested)
                                ProcessFile(entry, encryption, protector);
                        }
                    }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default))
                    .ToArray();

                try
                {
                    Walk(backupset.Folders.Concat(backupset.Files), queue);
                }
                finally
                {
                    queue.CompleteAdding();
                    Task.WaitAll(workers);
                }
            }

            token.ThrowIfCancellationRequested();
            log.Info("Backup finished");
        }

        /// <summary>
        /// Puts every file under the chosen paths that passes the filter into the queue. A folder
        /// the filter leaves out is not entered.
        /// </summary>
        private void Walk(IEnumerable<string> roots, BlockingCollection<FileEntry> queue)
        {
            var seen = new HashSet<string>(StringComparer.Ordinal);
            foreach (var root in roots)
            {
                token.ThrowIfCancellationRequested();
                FileEntry rootEntry;
                try
                {
                    rootEntry = FileSystem.GetEntry(root);
                    if (rootEntry == null)
                        throw new FileNotFoundException("The chosen file or folder is not there", root);
                }
                catch (Exception e)
                {
                    Events.RaiseFailed(root, e);
                    continue;
                }

                var pending = new Stack<FileEntry>();
                pending.Push(rootEntry);
                while (pending.Count > 0)
                {
                    token.ThrowIfCancellationRequested();
                    var entry = pending.Pop();
                    if (!seen.Add(entry.Path))
                        continue;

                    if (FileFilter != null && !FileFilter.SatisfiedWith(entry))
                    {
                        Events.RaiseSkipped(entry.Path);
                        continue;
                    }

                    if (entry.IsFile)
                    {
                        queue.Add(entry, token);
                        continue;
                    }

                    // A link to a folder is not followed, so a loop of links cannot run forever.
                    if (entry != rootEntry && entry.HasAttribute(FileAttributes.ReparsePoint))
                    {
                        Events.RaiseSkipped(entry.Path);
                        continue;
                    }

                    try
                    {
                        foreach (var child in FileSystem.EnumerateEntries(entry.Path).OrderByDescending(e => e.Path, StringComparer.Ordinal))
                            pending.Push(child);
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Security.SecurityException)
                    {
                        Events.RaiseFailed(entry.Path, new FileAccessException(entry.Path, e));
                    }
                }
            }
        }

        private void ProcessFile(FileEntry entry, FileEncryption encryption, IFileProtector protector)
        {
            ProgressItem progress = null;
            var temp = Path.Combine(TempFolder, Guid.NewGuid().ToString("N") + ".vsf");
            try
            {
                var existing = repository.Find(entry.Path);
                var record = ProtectRecord.ForPath(entry.Path);
                record.Size = entry.Length;
                record.Modified = entry.LastWriteTimeUtc;
                record.Id = existing?.Id ?? 0;
                record.ProtectedOn = existing?.ProtectedOn;

                if (existing != null && existing.Size == entry.Length && SameTime(existing.Modified, entry.LastWriteTimeUtc))
                {
                    // Size and date match: only the hash can tell whether the content changed.
                    record.Fingerprint = Read(entry, stream => Hash(stream, Stream.Null));
                    Events.RaiseHashCalculated(record);
                    if (string.Equals(existing.Fingerprint, record.Fingerprint, StringComparison.OrdinalIgnoreCase))
                    {
                        if (existing.DeleteDate.HasValue)
                            repository.SetDeleteDate(existing.Id, null);
                        Events.RaiseUnchanged(existing);
                        return;
                    }
                }

                // The content is hashed while it is encrypted, so a changed file is read once.
                using (var output = new FileStream(temp, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 81920, FileOptions.DeleteOnClose))
                {
                    var fingerprint = Read(entry, stream => Hash(stream, output, encryption));
                    if (record.Fingerprint == null)
                    {
                        record.Fingerprint = fingerprint;
                        Events.RaiseHashCalculated(record);
                    }
                    CheckNotModified(entry);

                    token.ThrowIfCancellationRequested();
                    output.Position = 0;
                    progress = new ProgressItem(BackupOperationName, entry.Path, output.Length, Events.RaiseProgress);
                    progress.Start();
                    var uploaded = transfer.Upload(output, output.Length, progress, ParallelChunksCount ?? 1, token);
                    protector.Protect(record, uploaded, token);
                }

                record.ProtectedOn = DateTime.UtcNow;
                record.DeleteDate = null;
                var saved = repository.Save(record);
                progress.Complete();
                Events.RaiseProtected(saved);
            }
            catch (OperationCanceledException e) when (token.IsCancellationRequested)
            {
                progress?.Fail(e);
            }
            catch (Exception e)
            {
                log.Warn(e, "Failed to back up {0}", entry.Path);
                progress?.Fail(e);
                Events.RaiseFailed(entry.Path, e);
            }
        }

        /// <summary>Runs a read of the file, turning failures to open or read it into FileAccessException.</summary>
        private T Read<T>(FileEntry entry, Func<Stream, T> read)
        {
            Stream stream;
            try
            {
                stream = FileSystem.OpenRead(entry.Path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Security.SecurityException)
            {
                throw new FileAccessException(entry.Path, e);
            }

            using (stream)
            {
                try
                {
                    return read(stream);
                }
                catch (IOException e)
                {
                    throw new FileAccessException(entry.Path, e);
                }
            }
        }

        /// <summary>SHA-256 (hex) of the stream's content, copied to output (encrypted when encryption is given).</summary>
        private string Hash(Stream input, Stream output, FileEncryption encryption = null)
        {
            using (var sha = SHA256.Create())
            {
                using (var hashing = new CryptoStream(input, sha, CryptoStreamMode.Read))
                {
                    if (encryption != null)
                        encryption.Encrypt(hashing, output);
                    else
                        hashing.CopyTo(output);
                }
                return string.Concat(sha.Hash.Select(b => b.ToString("x2")));
            }
        }

        private void CheckNotModified(FileEntry entry)
        {
            var now = FileSystem.GetEntry(entry.Path);
            if (now == null || now.Length != entry.Length || !SameTime(now.LastWriteTimeUtc, entry.LastWriteTimeUtc))
                throw new FileWasModifiedException(entry.Path);
        }

        /// <summary>Dates are compared to the second, as protect.db may keep them.</summary>
        private static bool SameTime(DateTime a, DateTime b)
        {
            return Math.Abs((a.ToUniversalTime() - b.ToUniversalTime()).TotalSeconds) < 1.0;
        }
    }
}
