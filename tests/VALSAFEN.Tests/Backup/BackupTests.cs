/*
 * Runs the backup engine in process against the StandIn service, without the UI. StandInFixture
 * starts one service for the test class with one account and builds servers, repositories and
 * engine runs. Heard records what the engine reports, by file name, and LockedFileSystem makes one
 * file unreadable. Each test uses its own folder and database name under the fixture's root. Tests
 * share local files with no other test but use the same account on the service.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceStandIn.Hosting;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Domain.FileSet.Mac;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Events;
using VALSAFEN.Client.Core.Engine.Filters;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Upload;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Integration.SQLite.Mono;
using VALSAFEN.SoapReferences;
using Xunit;

namespace VALSAFEN.Tests.Backup
{
    /// <summary>The service stand-in, in-process on a free port, with one regular account.</summary>
    public sealed class StandInFixture : IDisposable, ICredentialsProvider
    {
        public const string Login = "backup@example.com", Password = "Secret#123", System = "test-mac";
        /// <summary>
        /// A unique temporary folder per fixture, which Dispose deletes.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "valsafen-backup-" + Guid.NewGuid().ToString("N"));
        public readonly StandIn StandIn;
        public readonly IWebBinding Binding;

        public StandInFixture()
        {
            // The account string takes the form login:password, and the service's log output is
            // dropped.
            StandIn = StandIn.Start(new StandInOptions { Port = StandInOptions.FreePort(), DataFolder = Path.Combine(Root, "service"), Accounts = { Login + ":" + Password } }, TextWriter.Null);
            // The service's one base URL serves as each of the five server addresses.
            Binding = new SoapWebBinding(StandIn.BaseUrl, StandIn.BaseUrl, StandIn.BaseUrl, StandIn.BaseUrl, StandIn.BaseUrl, false);
        }

        public Credentials GetCredentials() => new Credentials { Login = Login, Password = Password };
        /// <summary>
        /// A new BackupServer on each access, which takes credentials from this fixture for the
        /// machine named System.
        /// </summary>
        public BackupServer BackupServer => new BackupServer(this, System, Binding);
        /// <summary>
        /// Each name is a database file under Root. Reusing a name reuses its records, which is how
        /// a second backup sees unchanged files.
        /// </summary>
        public ProtectRepository Repository(string name) => new ProtectRepository(new MonoDbFactory(Path.Combine(Root, name)).NewProtectDatabase(new object()).Result);

        /// <summary>Backs up the set as FileSelectionViewController.PerformBackup does; returns what the engine reported.</summary>
        public Heard Backup(FileBackupset set, string db, string workingFolder = "/none", IFileSystem fs = null, CancellationTokenSource cancel = null, int threads = 2)
        {
            var engine = new BackupEngine(BackupServer, new Restransfer(Login, Binding.UploadServerName, false), Repository(db), cancel?.Token ?? CancellationToken.None)
            {
                FileFilter = BackupTests.UserSessionFilter(workingFolder),
                ParallelChunksCount = 2,
                FileSystem = fs ?? new DotNetFileSystem(),
            };
            // Set after construction because it needs the engine's ExecutorFactory.
            engine.FileProtector = new FileProtectorMac(BackupServer, engine.ExecutorFactory);
            // When cancel is given, the first protected file cancels the run; with no cancel, the
            // handler does nothing.
            var heard = new Heard { WhenProtected = r => cancel?.Cancel() };
            engine.Events.Subscribe(heard);
            engine.Backup(set, new RemoteEncKey(BackupServer), threads);
            return heard;
        }

        public void Dispose()
        {
            StandIn.Dispose();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    public sealed class Heard : IFileEventListener, IFileErrorListener
    {
        /// <summary>
        /// Concurrent bags, as the engine may report from several threads. They keep names only, in
        /// no fixed order.
        /// </summary>
        public readonly ConcurrentBag<string> Skipped = new ConcurrentBag<string>(), Unchanged = new ConcurrentBag<string>(),
            Protected = new ConcurrentBag<string>(), Failed = new ConcurrentBag<string>();
        public Action<IProtectRecord> WhenProtected;
        public void OnSkipped(string path) => Skipped.Add(Path.GetFileName(path));
        public void OnHashCalculated(IProtectRecord record) { }
        public void OnUnchanged(IProtectRecord record) => Unchanged.Add(record.FileName);
        /// <summary>
        /// Calls WhenProtected after recording the name; Backup always sets it.
        /// </summary>
        public void OnProtected(IProtectRecord record) { Protected.Add(record.FileName); WhenProtected(record); }
        public void OnProgress(IProgressItem item) { }
        /// <summary>
        /// Records each failure as the file name, a colon and the exception type's name.
        /// </summary>
        public void OnFailed(string path, Exception exception) => Failed.Add(Path.GetFileName(path) + ":" + exception.GetType().Name);
        /// <summary>
        /// Ordinal sort gives a fixed order. ".profile" comes before "a.txt" because "." sorts
        /// before letters, and ".DS_Store" before ".localized" because upper case sorts before
        /// lower case.
        /// </summary>
        public static string Sorted(ConcurrentBag<string> names) => string.Join(",", names.OrderBy(n => n, StringComparer.Ordinal));
    }

    /// <summary>Files named locked.txt cannot be read.</summary>
    public sealed class LockedFileSystem : DotNetFileSystem
    {
        /// <summary>
        /// Throws before opening for any path ending with locked.txt, so the engine reports a read
        /// failure for that file only.
        /// </summary>
        public override Stream OpenRead(string path) =>
            path.EndsWith("locked.txt") ? throw new UnauthorizedAccessException("Permission denied") : base.OpenRead(path);
    }

    public class BackupTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture service;

        public BackupTests(StandInFixture service)
        {
            this.service = service;
        }

        /// <summary>The filter UserSession builds, less the Mac-only regular-file check.</summary>
        internal static IFileFilter UserSessionFilter(string workingFolder)
        {
            // A path passes when it is not a Mac system file, is not both hidden and a Mac system
            // hidden file, and does not start with workingFolder, ignoring case.
            return Wildcards.MacSystemFiles().Not()
                .And(Filter.By(e => e.HasAttribute(FileAttributes.Hidden)).And(Wildcards.MacSystemHiddenFiles()).Not())
                .And(Filter.By(e => !e.Path.StartsWith(workingFolder, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>A set of one folder holding the files (made with their names as content).</summary>
        private FileBackupset Set(string name, params string[] files)
        {
            var folder = Path.Combine(service.Root, name);
            foreach (var file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                // Each file's content is "content of " plus its relative path, so the files differ
                // from one another.
                File.WriteAllText(Path.Combine(folder, file), "content of " + file);
            }
            var set = new FileBackupset();
            set.AddFolder(folder);
            return set;
        }

        [Fact]
        public void FirstBackupUploadsWhatPassesTheFilterSecondOnlyTheChangedFile()
        {
            // .DS_Store and .localized are dropped by the system filters. .profile passes though
            // it starts with a dot. The working folder AppWork is skipped as one entry.
            var set = Set("job", "docs/a.txt", "docs/sub/b.txt", "docs/.DS_Store", "docs/.localized", "docs/.profile", "docs/AppWork/state.db");
            var docs = set.Folders[0] + "/docs";
            var c = Path.Combine(service.Root, "c.txt");
            File.WriteAllText(c, "c");
            // c.txt sits outside the folder and joins the set as a single file.
            set.AddFile(c);

            var first = service.Backup(set, "job-db", docs + "/AppWork");
            Assert.Equal(".profile,a.txt,b.txt,c.txt", Heard.Sorted(first.Protected));
            Assert.Equal(".DS_Store,.localized,AppWork", Heard.Sorted(first.Skipped));
            Assert.Empty(first.Failed);

            File.WriteAllText(docs + "/sub/b.txt", "new content of b");
            // Both content and write time change here; the next test covers content alone.
            File.SetLastWriteTimeUtc(docs + "/sub/b.txt", DateTime.UtcNow.AddMinutes(1));
            var second = service.Backup(set, "job-db", docs + "/AppWork");
            Assert.Equal("b.txt", Heard.Sorted(second.Protected));
            Assert.Equal(".profile,a.txt,c.txt", Heard.Sorted(second.Unchanged));

            // The service keeps both uploads of b.txt; the newest opens with the account's key.
            var b = service.StandIn.Files.Load(StandInFixture.Login, StandInFixture.System).Files.Single(f => f.FileName == "b.txt");
            Assert.Equal(2, b.Versions.Count);
            var data = new MemoryStream();
            new Restransfer(StandInFixture.Login, service.Binding.UploadServerName, false).Download(b.Latest.ServerFolderPath, b.Latest.ServerFileName, data, null, CancellationToken.None);
            var plain = new MemoryStream();
            // Rewinds the downloaded stream so Decrypt reads it from the start.
            data.Position = 0;
            new FileEncryption(new RemoteEncKey(service.BackupServer).GetSecret(CancellationToken.None)).Decrypt(data, plain);
            Assert.Equal("new content of b", System.Text.Encoding.UTF8.GetString(plain.ToArray()));
        }

        [Fact]
        public void SameSizeAndDateButOtherContentIsChanged()
        {
            var set = Set("same-date", "x.txt", "y.txt");
            service.Backup(set, "same-date-db");
            var x = set.Folders[0] + "/x.txt";
            var date = File.GetLastWriteTimeUtc(x);
            // "CONTENT OF x.txt" has the same 16 characters as before, and the old write time is
            // restored. Only the content differs, and the engine still finds the change.
            File.WriteAllText(x, "CONTENT OF x.txt");
            File.SetLastWriteTimeUtc(x, date);

            var again = service.Backup(set, "same-date-db");
            Assert.Equal("x.txt", Heard.Sorted(again.Protected));
            Assert.Equal("y.txt", Heard.Sorted(again.Unchanged));
        }

        [Fact]
        public void UnreadableFileFailsAloneAndCancelStopsTheRun()
        {
            var heard = service.Backup(Set("fail", "locked.txt", "open.txt"), "fail-db", fs: new LockedFileSystem());
            Assert.Equal("open.txt", Heard.Sorted(heard.Protected));
            // The unreadable file is reported as a FileAccessException, while the readable one is
            // still protected.
            Assert.Equal("locked.txt:FileAccessException", Heard.Sorted(heard.Failed));

            // Cancelled when the first file is protected: the other five are not sent.
            var set = Set("cancel", "1", "2", "3", "4", "5", "6");
            using (var cancel = new CancellationTokenSource())
                Assert.Throws<OperationCanceledException>(() => service.Backup(set, "cancel-db", cancel: cancel, threads: 1));
            // With the cancel fired on the first protected file, the service holds one file of
            // that folder.
            Assert.Single(service.StandIn.Files.Load(StandInFixture.Login, StandInFixture.System).Files, f => f.FolderPath.EndsWith("cancel"));
        }

        [Fact]
        public void FileDeletedOnTheServiceIsForgottenAndUploadedAgain()
        {
            var set = Set("cleanup", "kept.txt", "gone.txt");
            service.Backup(set, "cleanup-db");
            // Deletes gone.txt on the service only, so the local database still lists it.
            service.StandIn.Files.DeleteFiles(StandInFixture.Login, StandInFixture.System, f => f.FileName == "gone.txt");

            var cleaner = new ProtectRepositoryCleaner(new RecoverServer(service, service.Binding), new Report.App(), service.Repository("cleanup-db"), 1, CancellationToken.None);
            // The first cleanup removes one record, for gone.txt. The second finds nothing left to
            // remove.
            Assert.Equal(1, cleaner.Cleanup());
            Assert.Equal(0, cleaner.Cleanup());
            var again = service.Backup(set, "cleanup-db");
            // The forgotten file is uploaded again, and the kept one counts as unchanged.
            Assert.Equal("gone.txt", Heard.Sorted(again.Protected));
            Assert.Equal("kept.txt", Heard.Sorted(again.Unchanged));
        }

        [Fact]
        public void UltraSafeMaxKeyNeedsTheRightPassphrase()
        {
            const string login = "max@example.com", password = "Secret#123";
            // Adds a second account and sets it to UltraSafeMax with the passphrase "right
            // phrase".
            service.StandIn.Accounts.AddFromStartOption(login + ":" + password);
            var credentials = new Credentials { Login = login, Password = password };
            WebAccess.New(service.Binding).SetUltraSafeMax(credentials, "right phrase".ToSecureString(), CancellationToken.None);
            var infiniscale = new InfiniscaleServer(credentials, service.Binding);

            // A wrong passphrase fails hash verification; the right one returns the passphrase
            // itself as the secret.
            Assert.Throws<HashVerificationException>(() => new LocalEncKey(infiniscale, login, "wrong phrase".Encrypt()).GetSecret(CancellationToken.None));
            Assert.Equal("right phrase", new LocalEncKey(infiniscale, login, StringEncryption.Encrypt("right phrase", null)).GetSecret(CancellationToken.None).ToInsecureString());
            // The service keeps no key for an UltraSafeMAX account.
            var provider = new FixedCredentials(credentials);
            Assert.Throws<CannotRetrieveEncryptionKeyException>(() => new RemoteEncKey(new BackupServer(provider, "mac", service.Binding)).GetSecret(CancellationToken.None));
        }

        /// <summary>
        /// Supplies the second account's credentials, since the fixture's own provider returns the
        /// fixture's account.
        /// </summary>
        private sealed class FixedCredentials : ICredentialsProvider
        {
            private readonly Credentials credentials;
            public FixedCredentials(Credentials credentials) { this.credentials = credentials; }
            public Credentials GetCredentials() => credentials;
        }
    }
}
