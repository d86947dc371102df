/*
 * Backs up one file set as a producer and consumer pipeline. Backup starts the worker tasks, Walk
 * goes depth-first through the chosen folders and files on the calling thread and feeds a bounded
 * queue, and each worker runs ProcessFile on the files it takes. ProcessFile compares a file with
 * its protect.db record and hashes it when size and date match. Otherwise it encrypts the file
 * into a temporary file while hashing, uploads it, hands it to the protector and saves the record.
 * Outcomes go out through Events from several threads.
 */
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
    /// Backs up a file set: every file that passes the filter and is new or changed since
    /// protect.db saw it (size, date or hash differ) is encrypted, uploaded, registered with the
    /// backup server and recorded. A failing file is reported and the run goes on; cancelling the
    /// token ends the run with OperationCanceledException.
    /// </summary>
    public class BackupEngine
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<BackupEngine>();

        /// <summary>The operation name of the engine's progress items.</summary>
        public const string BackupOperationName = "Backup";

        private readonly IBackupServer backupServer;
        private readonly Restransfer transfer;
        private readonly IProtectRepository repository;
        private readonly CancellationToken token;

        public BackupEngine(IBackupServer backupServer, Restransfer transfer, IProtectRepository repository, CancellationToken token)
        {
            this.backupServer = backupServer ?? throw new ArgumentNullException(nameof(backupServer));
            this.transfer = transfer ?? throw new ArgumentNullException(nameof(transfer));
            this.repository = repository ?? throw new ArgumentNullException(nameof(repository));
            this.token = token;
            // Built with the engine's token; the default FileProtectorMac is created with it.
            ExecutorFactory = new WebExecutorFactory(token);
        }

        /// <summary>Everything takes part when null; a folder it refuses is not entered.</summary>
        public IFileFilter FileFilter { get; set; }

        /// <summary>Chunks of one file uploaded at the same time (one when null).</summary>
        public int? ParallelChunksCount { get; set; }

        /// <summary>
        /// Entry lookups, folder listings and reads of the backed-up files all go through this.
        /// </summary>
        public IFileSystem FileSystem { get; set; } = new DotNetFileSystem();

        /// <summary>A FileProtectorMac when not set.</summary>
        public IFileProtector FileProtector { get; set; }

        public WebExecutorFactory ExecutorFactory { get; }

        public FileEventBroker Events { get; } = new FileEventBroker();

        /// <param name="threads">Files worked on at the same time (one when null).</param>
        public void Backup(FileBackupset backupset, IEncKey encKey, int? threads)
        {
            if (backupset == null) throw new ArgumentNullException(nameof(backupset));
            if (encKey == null) throw new ArgumentNullException(nameof(encKey));

            token.ThrowIfCancellationRequested();
            // The default protector is stored in the property, so later runs on this engine reuse
            // it.
            var protector = FileProtector ?? (FileProtector = new FileProtectorMac(backupServer, ExecutorFactory));
            // The secret is fetched once per run, and every worker shares the one FileEncryption.
            var encryption = new FileEncryption(encKey.GetSecret(token));
            // A null, zero or negative thread count gives one worker.
            var workerCount = Math.Max(1, threads ?? 1);
            log.Info("Backup of {0} files and {1} folders, {2} threads", backupset.Files.Count, backupset.Folders.Count, workerCount);

            // The bound makes Walk wait in Add once the workers fall behind; with 3 workers, at
            // most 12 files wait in the queue.
            using (var queue = new BlockingCollection<FileEntry>(workerCount * 4))
            {
                // StartNew gets CancellationToken.None so the workers start even when the run is
                // already cancelled. A task cancelled before it starts would make WaitAll throw
                // instead of waiting.
                var workers = Enumerable.Range(0, workerCount).Select(_ => Task.Factory.StartNew(() =>
                {
                    // After cancellation the workers still take the remaining entries but do no
                    // work on them.
                    foreach (var entry in queue.GetConsumingEnumerable())
                        if (!token.IsCancellationRequested)
                            ProcessFile(entry, encryption, protector);
                }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default)).ToArray();
                try
                {
                    // Chosen folders are walked before the single chosen files.
                    Walk(backupset.Folders.Concat(backupset.Files), queue);
                }
                finally
                {
                    // CompleteAdding runs even when Walk throws, and it ends each worker's loop
                    // once the queue is empty. WaitAll then waits for the files still in progress.
                    queue.CompleteAdding();
                    Task.WaitAll(workers);
                }
            }
            // Reports cancellation even when the walk itself finished, since ProcessFile catches
            // cancellation inside the workers.
            token.ThrowIfCancellationRequested();
        }

        private void Walk(IEnumerable<string> roots, BlockingCollection<FileEntry> queue)
        {
            // The seen set spans all roots and compares paths ordinally, so a file chosen on its
            // own and also inside a chosen folder is queued once.
            var seen = new HashSet<string>(StringComparer.Ordinal);
            foreach (var root in roots)
            {
                var pending = new Stack<FileEntry>();
                try
                {
                    // A missing root, or one that cannot be looked up, is raised as a failure; its
                    // stack stays empty, and the walk moves on to the next root.
                    pending.Push(FileSystem.GetEntry(root) ?? throw new FileNotFoundException("The chosen file or folder is not there", root));
                }
                catch (Exception e)
                {
                    Events.RaiseFailed(root, e);
                }

                while (pending.Count > 0)
                {
                    token.ThrowIfCancellationRequested();
                    var entry = pending.Pop();
                    if (!seen.Add(entry.Path))
                        continue;
                    // A link to a folder is not followed, so links cannot make the walk endless.
                    if ((FileFilter != null && !FileFilter.SatisfiedWith(entry)) || (!entry.IsFile && entry.Path != root && entry.HasAttribute(FileAttributes.ReparsePoint)))
                        Events.RaiseSkipped(entry.Path);
                    else if (entry.IsFile)
                        queue.Add(entry, token);
                    else
                    {
                        try
                        {
                            // Children are pushed in descending order so they pop in ascending
                            // order. For children a, b and c, a and everything under it is handled
                            // before b.
                            foreach (var child in FileSystem.EnumerateEntries(entry.Path).OrderByDescending(e => e.Path, StringComparer.Ordinal))
                                pending.Push(child);
                        }
                        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                        {
                            // An unreadable folder is reported, and the walk goes on with the
                            // rest.
                            Events.RaiseFailed(entry.Path, new FileAccessException(entry.Path, e));
                        }
                    }
                }
            }
        }

        private void ProcessFile(FileEntry entry, FileEncryption encryption, IFileProtector protector)
        {
            ProgressItem progress = null;
            try
            {
                var existing = repository.Find(entry.Path);
                // The record is built fresh; its Fingerprint stays null until a hash is taken.
                var record = ProtectRecord.ForPath(entry.Path);
                record.Size = entry.Length;
                record.Modified = entry.LastWriteTimeUtc;

                // A new file, a changed size, or dates more than a second apart skip the hash
                // check and go straight to upload.
                if (existing != null && existing.Size == entry.Length && SameTime(existing.Modified, entry.LastWriteTimeUtc))
                {
                    // Size and date match: only the hash tells whether the content changed.
                    record.Fingerprint = Read(entry, stream => Hash(stream, Stream.Null, null));
                    Events.RaiseHashCalculated(record);
                    if (string.Equals(existing.Fingerprint, record.Fingerprint, StringComparison.OrdinalIgnoreCase))
                    {
                        // A file seen again after being marked gone gets its delete date cleared.
                        if (existing.DeleteDate.HasValue)
                            repository.SetDeleteDate(existing.Id, null);
                        // An unchanged file is not saved again, so its ProtectedOn stays as it
                        // was.
                        Events.RaiseUnchanged(existing);
                        return;
                    }
                }

                var temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vsf");
                // DeleteOnClose removes the temporary file when the stream closes, including when
                // an exception leaves the block.
                using (var output = new FileStream(temp, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 81920, FileOptions.DeleteOnClose))
                {
                    // A changed file is hashed while it is encrypted, so it is read once.
                    var fingerprint = Read(entry, stream => Hash(stream, output, encryption));
                    // When the check above already hashed the file, that hash is kept and the
                    // event is not raised twice.
                    if (record.Fingerprint == null)
                    {
                        record.Fingerprint = fingerprint;
                        Events.RaiseHashCalculated(record);
                    }
                    // The entry is read again after encryption. If the file is gone, or its length
                    // or date moved, FileWasModifiedException reports it as failed instead of
                    // uploading it.
                    var now = FileSystem.GetEntry(entry.Path);
                    if (now == null || now.Length != entry.Length || !SameTime(now.LastWriteTimeUtc, entry.LastWriteTimeUtc))
                        throw new FileWasModifiedException(entry.Path);

                    token.ThrowIfCancellationRequested();
                    output.Position = 0;
                    // Progress counts bytes of the encrypted temporary file, not of the source
                    // file.
                    progress = new ProgressItem(BackupOperationName, entry.Path, output.Length, Events.RaiseProgress);
                    progress.Start();
                    protector.Protect(record, transfer.Upload(output, output.Length, progress, ParallelChunksCount ?? 1, token), token);
                }

                // The record was built fresh, so its DeleteDate is null, and Save's update clears
                // any delete date the row had.
                record.ProtectedOn = DateTime.UtcNow;
                var saved = repository.Save(record);
                // Progress completes only after the record is saved.
                progress.Complete();
                Events.RaiseProtected(saved);
            }
            catch (OperationCanceledException e) when (token.IsCancellationRequested)
            {
                // Cancellation marks the progress as failed but raises no failure event.
                progress?.Fail(e);
            }
            catch (Exception e)
            {
                // Any other error is logged and raised as a failure for this file only; the worker
                // goes on to its next entry.
                log.Warn(e, "Failed to back up {0}", entry.Path);
                progress?.Fail(e);
                Events.RaiseFailed(entry.Path, e);
            }
        }

        /// <summary>Failures to open or read the file come out as FileAccessException.</summary>
        private T Read<T>(FileEntry entry, Func<Stream, T> read)
        {
            try
            {
                using (var stream = FileSystem.OpenRead(entry.Path))
                    return read(stream);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // Only I/O and access errors are wrapped with the path; other exceptions pass
                // unchanged.
                throw new FileAccessException(entry.Path, e);
            }
        }

        /// <summary>SHA-256 (hex) of the input, copied to output, encrypted when encryption is given.</summary>
        private static string Hash(Stream input, Stream output, FileEncryption encryption)
        {
            // The CryptoStream passes every byte read from input through SHA-256, so the hash is
            // of the plain content, not of the encrypted output.
            using (var sha = SHA256.Create())
            {
                using (var hashing = new CryptoStream(input, sha, CryptoStreamMode.Read))
                {
                    // Without encryption, as in the unchanged check, the content goes to the given
                    // output, there Stream.Null, so the file is only hashed.
                    if (encryption != null)
                        encryption.Encrypt(hashing, output);
                    else
                        hashing.CopyTo(output);
                }
                // Lowercase hex, 64 characters.
                return string.Concat(sha.Hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Dates are compared to the second, as protect.db may keep them.</summary>
        private static bool SameTime(DateTime a, DateTime b) => Math.Abs((a.ToUniversalTime() - b.ToUniversalTime()).TotalSeconds) < 1.0;
    }
}
