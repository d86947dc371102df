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

        public StandInFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "valsafen-backup-" + Guid.NewGuid().ToString("N"));
            StandIn = ServiceStandIn.Hosting.StandIn.Start(new StandInOptions
            {
                Port = StandInOptions.FreePort(),
                DataFolder = Path.Combine(Root, "service"),
                Accounts = { Login + ":" + Password }
            }, TextWriter.Null);
            Binding = new SoapWebBinding(StandIn.BaseUrl, StandIn.BaseUrl, StandIn.BaseUrl, StandIn.BaseUrl, StandIn.BaseUrl, false);
        }

        public string Root { get; }
        public StandIn StandIn { get; }
        public IWebBinding Binding { get; }
        public Credentials GetCredentials() => new Credentials { Login = Login, Password = Password };

        /// <summary>An engine as FileSelectionViewController.PerformBackup builds it, on a fresh protect.db.</summary>
        public BackupEngine Engine(string dbFolder, CancellationToken token, IFileSystem fileSystem = null, string workingFolder = null)
        {
            var repository = new ProtectRepository(new MonoDbFactory(dbFolder).NewProtectDatabase(new object()).Result);
            var backupServer = new BackupServer(this, System, Binding);
            var engine = new BackupEngine(backupServer, new Restransfer(Login, Binding.UploadServerName, false), repository, token)
            {
                FileFilter = BackupTests.UserSessionFilter(workingFolder ?? Path.Combine(Root, "work")),
                ParallelChunksCount = 2,
                FileSystem = fileSystem ?? new DotNetFileSystem(),
            };
            engine.FileProtector = new FileProtectorMac(backupServer, engine.ExecutorFactory);
            return engine;
        }

        public void Dispose() => StandIn.Dispose();
    }

    /// <summary>What the engine reported, by kind.</summary>
    public sealed class Heard : IFileEventListener, IFileErrorListener
    {
        public readonly ConcurrentBag<string> Skipped = new ConcurrentBag<string>(), Unchanged = new ConcurrentBag<string>(),
            Protected = new ConcurrentBag<string>(), Failed = new ConcurrentBag<string>();
        public Action<IProtectRecord> WhenProtected = r => { };
        public void OnSkipped(string path) => Skipped.Add(Path.GetFileName(path));
        public void OnHashCalculated(IProtectRecord record) { }
        public void OnUnchanged(IProtectRecord record) => Unchanged.Add(record.FileName);
        public void OnProtected(IProtectRecord record) { Protected.Add(record.FileName); WhenProtected(record); }
        public void OnProgress(IProgressItem item) { }
        public void OnFailed(string path, Exception exception) => Failed.Add(Path.GetFileName(path) + ":" + exception.GetType().Name);
        public static string Sorted(ConcurrentBag<string> names) => string.Join(",", names.OrderBy(n => n, StringComparer.Ordinal));
    }

    public class BackupTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture service;

        public BackupTests(StandInFixture service)
        {
            this.service = service;
        }

        /// <summary>The filter UserSession builds (without the Mac-only regular-file check).</summary>
        internal static IFileFilter UserSessionFilter(string workingFolder)
        {
            return Wildcards.MacSystemFiles().Not()
                .And(Filter.By(e => e.HasAttribute(FileAttributes.Hidden)).And(Wildcards.MacSystemHiddenFiles()).Not())
                .And(Filter.By(e => !e.Path.StartsWith(workingFolder, StringComparison.OrdinalIgnoreCase)));
        }

        private string Set(string name, params string[] files)
        {
            var folder = Path.Combine(service.Root, name);
            foreach (var file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                File.WriteAllText(Path.Combine(folder, file), "content of " + file);
            }
            return folder;
        }

        private Heard Run(BackupEngine engine, FileBackupset set, IEncKey key = null)
        {
            var heard = new Heard();
            engine.Events.Subscribe(heard);
            engine.Backup(set, key ?? new RemoteEncKey(new BackupServer(service, StandInFixture.System, service.Binding)), 2);
            return heard;
        }

        [Fact]
        public void FirstBackupUploadsWhatPassesTheFilterSecondOnlyTheChangedFile()
        {
            var folder = Set("job", "docs/a.txt", "docs/sub/b.txt", "docs/.DS_Store", "docs/.localized", "docs/.profile", "docs/AppWork/state.db", "c.txt");
            var work = Path.Combine(folder, "docs/AppWork");
            var set = new FileBackupset();
            set.AddFolder(Path.Combine(folder, "docs"));
            set.AddFile(Path.Combine(folder, "c.txt"));
            var db = Path.Combine(service.Root, "job-db");

            var first = Run(service.Engine(db, CancellationToken.None, null, work), set);

            Assert.Equal(".profile,a.txt,b.txt,c.txt", Heard.Sorted(first.Protected));
            Assert.Equal(".DS_Store,.localized,AppWork", Heard.Sorted(first.Skipped));
            Assert.Empty(first.Failed);

            var changed = Path.Combine(folder, "docs/sub/b.txt");
            File.WriteAllText(changed, "new content of b");
            File.SetLastWriteTimeUtc(changed, DateTime.UtcNow.AddMinutes(1));
            var second = Run(service.Engine(db, CancellationToken.None, null, work), set);

            Assert.Equal("b.txt", Heard.Sorted(second.Protected));
            Assert.Equal(".profile,a.txt,c.txt", Heard.Sorted(second.Unchanged));

            // The service keeps both uploads of b.txt, and the newest opens with the account's key.
            var stored = service.StandIn.Files.Load(StandInFixture.Login, StandInFixture.System).Files
                .Single(f => f.FullPath == changed);
            Assert.Equal(2, stored.Versions.Count);
            var data = new MemoryStream();
            new Restransfer(StandInFixture.Login, service.Binding.UploadServerName, false)
                .Download(stored.Latest.ServerFolderPath, stored.Latest.ServerFileName, data, null, CancellationToken.None);
            var plain = new MemoryStream();
            var secret = new RemoteEncKey(new BackupServer(service, StandInFixture.System, service.Binding)).GetSecret(CancellationToken.None);
            data.Position = 0;
            new FileEncryption(secret).Decrypt(data, plain);
            Assert.Equal("new content of b", System.Text.Encoding.UTF8.GetString(plain.ToArray()));
        }

        [Fact]
        public void SameSizeAndDateButOtherContentIsUploadedAgain()
        {
            var folder = Set("same-date", "x.txt", "y.txt");
            var set = new FileBackupset();
            set.AddFolder(folder);
            var db = Path.Combine(service.Root, "same-date-db");
            Run(service.Engine(db, CancellationToken.None), set);

            var x = Path.Combine(folder, "x.txt");
            var date = File.GetLastWriteTimeUtc(x);
            File.WriteAllText(x, "CONTENT OF x.txt");
            File.SetLastWriteTimeUtc(x, date);
            var again = Run(service.Engine(db, CancellationToken.None), set);

            Assert.Equal("x.txt", Heard.Sorted(again.Protected));
            Assert.Equal("y.txt", Heard.Sorted(again.Unchanged));
        }

        private sealed class LockedFileSystem : DotNetFileSystem
        {
            public override Stream OpenRead(string path) =>
                path.EndsWith("locked.txt") ? throw new UnauthorizedAccessException("Permission denied") : base.OpenRead(path);
        }

        [Fact]
        public void UnreadableFileFailsAloneAndCancelStopsTheRun()
        {
            var folder = Set("fail", "locked.txt", "open.txt");
            var set = new FileBackupset();
            set.AddFolder(folder);
            var heard = Run(service.Engine(Path.Combine(service.Root, "fail-db"), CancellationToken.None, new LockedFileSystem()), set);

            Assert.Equal("open.txt", Heard.Sorted(heard.Protected));
            Assert.Equal("locked.txt:FileAccessException", Heard.Sorted(heard.Failed));

            var many = Set("cancel", "1.txt", "2.txt", "3.txt", "4.txt", "5.txt", "6.txt");
            set = new FileBackupset();
            set.AddFolder(many);
            using (var cancel = new CancellationTokenSource())
            {
                var engine = service.Engine(Path.Combine(service.Root, "cancel-db"), cancel.Token);
                var stopped = new Heard { WhenProtected = r => cancel.Cancel() };
                engine.Events.Subscribe(stopped);
                Assert.Throws<OperationCanceledException>(() => engine.Backup(set, new RemoteEncKey(new BackupServer(service, StandInFixture.System, service.Binding)), 1));
                Assert.Single(stopped.Protected);
            }
        }

        [Fact]
        public void UltraSafeMaxKeyNeedsTheRightPassphrase()
        {
            const string login = "max@example.com", password = "Secret#123";
            service.StandIn.Accounts.AddFromStartOption(login + ":" + password);
            WebAccess.New(service.Binding).SetUltraSafeMax(new Credentials { Login = login, Password = password }, "right phrase".ToSecureString(), CancellationToken.None);
            var infiniscale = new InfiniscaleServer(new Credentials { Login = login, Password = password }, service.Binding);

            Assert.Throws<HashVerificationException>(() =>
                new LocalEncKey(infiniscale, login, "wrong phrase".Encrypt()).GetSecret(CancellationToken.None));
            Assert.Equal("right phrase", new LocalEncKey(infiniscale, login, StringEncryption.Encrypt("right phrase", null))
                .GetSecret(CancellationToken.None).ToInsecureString());

            var maxProvider = new FixedCredentials(login, password);
            Assert.Throws<CannotRetrieveEncryptionKeyException>(() =>
                new RemoteEncKey(new BackupServer(maxProvider, StandInFixture.System, service.Binding)).GetSecret(CancellationToken.None));
        }

        private sealed class FixedCredentials : ICredentialsProvider
        {
            private readonly string login, password;
            public FixedCredentials(string login, string password) { this.login = login; this.password = password; }
            public Credentials GetCredentials() => new Credentials { Login = login, Password = password };
        }
    }
}
