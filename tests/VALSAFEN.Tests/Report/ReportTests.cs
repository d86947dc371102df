/*
 * Runs backups for separate accounts on the StandInFixture service and checks the counters,
 * monitoring events, the e-mail report, the quota limit, clean-up of deleted files and the parsing
 * of report addresses. Session registers an account, makes its folder and protect database, and
 * fetches its account info. Its Backup method wires a BackupEngine to that database with a file
 * filter and an optional file system. It subscribes BackupStatistics and an optional listener to
 * the engine's events. App supplies the fixed machine details sent with requests and shown in
 * reports. Each test creates a Session under its own name, so accounts and folders stay apart in
 * the shared fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DorbeVex.Client.Policies.FileFolderPolicy;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.Domain.FileSet.Mac;
using VALSAFEN.Client.Core.EmailReport;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Filters;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Monitoring;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Upload;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Integration.SQLite.Mono;
using VALSAFEN.Tests.Backup;
using Xunit;

namespace VALSAFEN.Tests.Report
{
    /// <summary>A signed-in user as UserSession holds one, with the backup run as PerformBackup builds it.</summary>
    public sealed class Session : ICredentialsProvider, IRetentionPolicySession
    {
        private readonly StandInFixture service;
        public readonly string Login, Folder;
        public readonly InfiniscaleServer Infiniscale;
        public readonly IProtectRepositoryDatabase Database;

        public Session(StandInFixture service, string name, string options = "")
        {
            this.service = service;
            Login = name + "@example.com";
            // The start option is login, a colon, the password, then any options, such as
            // ":quota=1" in the quota test.
            service.StandIn.Accounts.AddFromStartOption(Login + ":" + StandInFixture.Password + options);
            Folder = Path.Combine(service.Root, name);
            Directory.CreateDirectory(Folder);
            Infiniscale = new InfiniscaleServer(GetCredentials(), service.Binding);
            BackupServer = new BackupServer(this, App.Computer, service.Binding);
            // Fetched once here; AccountInfo returns this same result afterwards.
            AccountInfo = WebAccess.New(service.Binding).GetAccountInfo(GetCredentials(), new App(), null, CancellationToken.None);
            // .Result blocks on the task, since a constructor cannot await.
            Database = new MonoDbFactory(Folder).NewProtectDatabase(new object()).Result;
        }

        public IBackupServer BackupServer { get; }
        public IInfiniscaleAccount AccountInfo { get; }
        public bool RemoveDeletedFilesEnabled { get; set; }
        public int RemoveDeletedFilesAfterDays { get; set; }
        public Credentials GetCredentials() => new Credentials { Login = Login, Password = StandInFixture.Password };

        public string Files(params string[] files)
        {
            var set = Path.Combine(Folder, "set");
            foreach (var file in files)
                File.WriteAllText(Directory.CreateDirectory(set).FullName + "/" + file, "content of " + file);
            return set;
        }

        public BackupStatistics Backup(CancellationTokenSource cancel = null, IFileSystem fileSystem = null, object listener = null)
        {
            // A new source is made when the caller gives none. The quota test passes its own so
            // that LimitedUpload can cancel the run.
            cancel = cancel ?? new CancellationTokenSource();
            var statistics = new BackupStatistics(cancel.Token);
            // The filter lets a file through unless it matches the Mac system-file wildcards, or
            // is hidden and matches the hidden system wildcards. This is how .DS_Store ends up
            // skipped in the counters test.
            var engine = new BackupEngine(BackupServer, new Restransfer(Login, service.Binding.UploadServerName, false), new ProtectRepository(Database), cancel.Token)
            {
                FileFilter = Wildcards.MacSystemFiles().Not().And(Filter.By(e => e.HasAttribute(FileAttributes.Hidden)).And(Wildcards.MacSystemHiddenFiles()).Not()),
                FileSystem = fileSystem ?? new DotNetFileSystem()
            };
            engine.Events.Subscribe(statistics);
            // A listener such as LimitedUpload receives the same engine events as the statistics.
            engine.Events.Subscribe(listener ?? statistics);
            var set = new FileBackupset();
            set.AddFolder(Path.Combine(Folder, "set"));
            // A cancelled run ends here without throwing, and SetCompleted(null) closes the
            // statistics in both cases. The counters reached so far are returned.
            try
            {
                engine.Backup(set, new RemoteEncKey(BackupServer), 1);
            }
            catch (OperationCanceledException)
            {
            }
            statistics.SetCompleted(null);
            return statistics;
        }
    }

    public class App : IAppInfo
    {
        /// <summary>
        /// Appears in the report subject and is the system name under which the service's file
        /// lists are looked up.
        /// </summary>
        public const string Computer = "test-mac";
        public Guid InstallationId { get; } = Guid.NewGuid();
        public string InstallationDir => "/Applications";
        public int EntityID => 0;
        public string ComputerName => Computer;
        public OsPlatform OsPlatform => OsPlatform.OSX;
        public string OsVersion => "10.15";
        public string OperatingSystem => "OS X";
        public bool OsIs64Bits => true;
        public string OsServicePack => "";
        public string OsCulture => "en_US";
        public long OsWinProductType => 0;
        public long OsWinSuiteMask => 0;
        public string ProductName => "Online Backup";
        public string ProductVersion => "1.0";
        public string ProductBuildType => null;
        public int ProductBuildForEntityId => 0;
        public string ClrVersion => Environment.Version.ToString();
        public string PowerShellVersion => null;
    }

    public class ReportTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture service;

        public ReportTests(StandInFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void AfterABackupTheCountersMatchWhatHappenedAndMonitoringGetsThem()
        {
            var s = new Session(service, "counters");
            // Two plain files, .DS_Store which the filter skips, and locked.txt, which the
            // counters show as failing under LockedFileSystem.
            var set = s.Files("a.txt", "b.txt", ".DS_Store", "locked.txt");
            var first = s.Backup(fileSystem: new LockedFileSystem());

            // First run: 2 transferred, 0 unchanged, 1 skipped (.DS_Store), 1 failed (locked.txt).
            Assert.Equal(new[] { 2, 0, 1, 1 }, new[] { first.TotalTransferedCount, first.TotalUnchangedCount, first.TotalSkippedCount, first.FilesFailed.TotalCount });
            // Two 16-character files give 32 bytes uncompressed.
            Assert.Equal(2 * "content of a.txt".Length, first.TotalTransferedUncompressedSize);
            Assert.False(first.IsFailed || first.IsCancelled);

            File.WriteAllText(Path.Combine(set, "a.txt"), "changed");
            // The content and a write time a minute ahead mark a.txt as changed, while b.txt is
            // left as it was.
            File.SetLastWriteTimeUtc(Path.Combine(set, "a.txt"), DateTime.UtcNow.AddMinutes(1));
            var second = s.Backup(fileSystem: new LockedFileSystem());
            // Second run: a.txt sent again, b.txt unchanged, locked.txt failed again.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { second.TotalTransferedCount, second.TotalUnchangedCount, second.TotalFailedCount });

            var monitoring = new Monitoring(s.Infiniscale, second, CancellationToken.None) { AppInfo = new App() };
            monitoring.Start(s.AccountInfo.AuthToken);
            // The test waits on StopAsync before reading the monitoring folder.
            monitoring.StopAsync().Wait();
            var events = Directory.GetFiles(Path.Combine(service.StandIn.Data.AccountFolder(s.Login), "monitoring")).Select(File.ReadAllText).ToList();
            // One run gives two events. The finished one reports CompletedWithErrors because
            // locked.txt failed.
            Assert.Equal(2, events.Count);
            var finished = events.Single(e => e.Contains("<Kind>BackupFinished<"));
            Assert.Contains("<Status>CompletedWithErrors<", finished);
            Assert.Contains("<TransferredCount>1<", finished);
            Assert.Contains("<UnchangedCount>1<", finished);
        }

        [Fact]
        public void TheReportTheServiceKeepsNamesTheAccountTheComputerAndTheCounts()
        {
            var s = new Session(service, "mail");
            s.Files("a.txt", "locked.txt");
            var statistics = s.Backup(fileSystem: new LockedFileSystem());
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's folder, one parent at a time, until the template
            // file is found.
            while (!File.Exists(Path.Combine(dir, "DorbeVex/backupReportEmailTemplate.html")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            var report = new EmailReport(statistics, File.ReadAllText(Path.Combine(dir, "DorbeVex/backupReportEmailTemplate.html")))
            {
                Username = s.Login, AppName = "Online Backup", MachineName = App.Computer, BackupName = "Online Backup"
            };

            // GetEmails splits the list at ';' into two addresses, which the To line joins with a
            // comma.
            s.Infiniscale.SendEmailBackupReport("reports@example.com", new EmailMatch().GetEmails("me@example.com; boss@example.org"), report, new App(), CancellationToken.None);

            var mail = File.ReadAllText(Directory.GetFiles(Path.Combine(service.StandIn.Data.AccountFolder(s.Login), "reports")).Single());
            Assert.Contains("To: me@example.com, boss@example.org", mail);
            Assert.Contains("Subject: Online Backup Report - test-mac - mail@example.com", mail);
            Assert.Contains("<td>Computer:</td><td><b>test-mac</b>", mail);
            // a.txt counts as backed up and locked.txt as not backed up, and locked.txt's path is
            // listed in the report.
            Assert.Contains("Files backed up</td><td align=\"right\">1<", mail);
            Assert.Contains("Files not backed up</td><td align=\"right\">1<", mail);
            Assert.Contains("/locked.txt</td>", mail);
        }

        [Fact]
        public void ARunThatWouldPassTheQuotaStopsOverTheLimit()
        {
            // The account starts with a quota option. The test expects exactly two of the three
            // files to be uploaded before the run is cancelled.
            var s = new Session(service, "quota", ":quota=1");
            var set = s.Files("1.bin");
            var data = new byte[400 * 1024];
            foreach (var name in new[] { "1.bin", "2.bin", "3.bin" })
            {
                // Seeding Random with the name's first character gives each 409,600-byte file
                // different bytes that repeat from run to run.
                new Random(name[0]).NextBytes(data);
                File.WriteAllBytes(Path.Combine(set, name), data);
            }
            var cancel = new CancellationTokenSource();
            // LimitedUpload holds the same source the backup uses, so going over the limit can
            // cancel the run.
            var limit = new LimitedUpload(cancel, () => s.AccountInfo);
            Assert.False(limit.IsOverlimit);

            var statistics = s.Backup(cancel, null, limit);

            // Over the limit and cancelled. Two files went out, and the service holds exactly
            // those two.
            Assert.True(limit.IsOverlimit && statistics.IsCancelled);
            Assert.Equal(2, statistics.TotalTransferedCount);
            Assert.Equal(2, service.StandIn.Files.Load(s.Login, App.Computer).Files.Count);
            // ResetCanceledState clears the cancelled flag on the statistics.
            statistics.ResetCanceledState();
            Assert.False(statistics.IsCancelled);
        }

        [Fact]
        public void CleanUpRemovesFromTheServiceWhatIsGoneLongerThanTheDays()
        {
            var s = new Session(service, "cleanup");
            var set = s.Files("old.txt", "new.txt", "kept.txt");
            // One backup records all three files in the protect database.
            s.Backup();
            File.Delete(Path.Combine(set, "old.txt"));
            File.Delete(Path.Combine(set, "new.txt"));
            var repository = new ProtectRepository(s.Database);
            var statistics = new BackupStatistics(CancellationToken.None);
            var policy = new FileFolderRetentionPolicy(s, s.Database, statistics);
            Func<string[]> onService = () => service.StandIn.Files.Load(s.Login, App.Computer).Files.Select(f => f.FileName).OrderBy(n => n).ToArray();

            s.RemoveDeletedFilesAfterDays = 1;
            // With a one-day limit, the first pass gives both deleted files a delete date but
            // removes nothing.
            policy.ApplyRemoveDeletedPolicy(CancellationToken.None);
            var old = repository.Find(Path.Combine(set, "old.txt"));
            Assert.True(old.DeleteDate.HasValue && repository.Find(Path.Combine(set, "new.txt")).DeleteDate.HasValue);
            // Moving old.txt's delete date two days back puts it past the one-day limit.
            repository.SetDeleteDate(old.Id, DateTime.UtcNow.AddDays(-2));
            policy.ApplyRemoveDeletedPolicy(CancellationToken.None);
            Assert.Equal(3, onService().Length); // clean-up is off

            s.RemoveDeletedFilesEnabled = true;
            // new.txt is back on disk before this pass runs.
            File.WriteAllText(Path.Combine(set, "new.txt"), "back");
            policy.ApplyRemoveDeletedPolicy(CancellationToken.None);

            // old.txt leaves the service and the protect database. new.txt, present again, loses
            // its delete date and stays. One removal is counted.
            Assert.Equal(new[] { "kept.txt", "new.txt" }, onService());
            Assert.Null(repository.Find(old.FullPath));
            Assert.Null(repository.Find(Path.Combine(set, "new.txt")).DeleteDate);
            Assert.Equal(1, statistics.TotalRemovedCount);
        }

        [Fact]
        public void ReportAddressesAreOneOrMoreValidAddresses()
        {
            var match = new EmailMatch();
            // Commas and semicolons both separate addresses, and surrounding spaces are ignored.
            Assert.True(match.Matches(" me@example.com, you@example.org;x.y+z@mail.example.net "));
            Assert.False(match.Matches(""));
            Assert.False(match.Matches("me@example"));
            // One invalid part makes the whole string fail.
            Assert.False(match.Matches("me@example.com, not an address"));
            // GetEmails drops the words that are not addresses and the second address that differs
            // only in case.
            Assert.Equal(new[] { "me@example.com", "you@example.org" }, match.GetEmails("me@example.com nonsense ME@example.com;you@example.org"));
        }

        [Fact]
        public void AnAccountWithItsSpaceUsedUpIsOverTheLimitUnlessItMayUploadOver()
        {
            // The account allows 1 MB. Used space 1 << 20 = 1,048,576 bytes is over the limit and
            // one byte less is not. 2 << 20 passes only when uploading over the account size is
            // allowed.
            Func<long, bool, IInfiniscaleAccount> account = (used, mayUploadOver) => new InfiniscaleAccount("q", new GetAccountInfoResult
            {
                AccountInfo = new AccountInfo { AccountSizeInMB = 1, UsedSpace = used, AllowUploadOverAccountSize = mayUploadOver }
            });
            Assert.True(new LimitedUpload(new CancellationTokenSource(), () => account(1 << 20, false)).IsOverlimit);
            Assert.False(new LimitedUpload(new CancellationTokenSource(), () => account((1 << 20) - 1, false)).IsOverlimit);
            Assert.False(new LimitedUpload(new CancellationTokenSource(), () => account(2 << 20, true)).IsOverlimit);
        }
    }
}
