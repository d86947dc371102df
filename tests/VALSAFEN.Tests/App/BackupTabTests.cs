using System;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceStandIn.Hosting;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.SoapReferences;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>The main window's backup tab as a user drives it, one account per test.</summary>
    public class BackupTabTests
    {
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => ProgramRun.StartService(null, "ann@", "bea@", "cat@", "max@", "tom@:trial=10,quota=1"));

        /// <summary>
        /// Each test instance gets a new HOME, so the backup set, settings and keychain file start
        /// empty. A later Run in the same test sees what the earlier one stored.
        /// </summary>
        readonly string home = ProgramRun.NewFolder();
        readonly string data;

        public BackupTabTests()
        {
            // The assertions rely on these sizes: docs holds a.txt (6 bytes) and sub/b.bin (3000
            // bytes), 3006 bytes in all, shown as 2.94 KB; one.txt is 7 bytes.
            data = Path.Combine(home, "data");
            Directory.CreateDirectory(Path.Combine(data, "docs", "sub"));
            File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "hello\n");
            File.WriteAllBytes(Path.Combine(data, "docs", "sub", "b.bin"), new byte[3000]);
            File.WriteAllText(Path.Combine(data, "one.txt"), "single\n");
        }

        string Run(string user, string actions) => ProgramRun.Run(Service.Value.BaseUrl, home,
            "set LoginNameCombo " + user + "@example.com\nset PasswordTextField Secret123\nclick btnSubmit\nwait\n" + actions.Replace("$", data));

        const string Add = "pick AddRemoveSegmentedControl +\nopen {0}\nwait\n";

        [Fact]
        public void TheBackupSetTakesFoldersAndFilesWithTheirSizesAndIsKeptPerUser()
        {
            // Adding docs/a.txt after docs raises the alert, and the next action dismisses it. The
            // show lists both rows before row 0 (docs) is removed. The label counts 3006 + 7 =
            // 3013 bytes, which still rounds to 2.94 KB.
            var output = Run("ann", string.Format(Add, "$/docs") + string.Format(Add, "$/docs/a.txt") + "alert\n" + string.Format(Add, "$/one.txt")
                + "show\npick FilesFoldersTableView #0\npick AddRemoveSegmentedControl -\n");

            Assert.Contains("[alert] \"" + data + "/docs/a.txt\" is already in the backup set: it is inside \"" + data + "/docs\".", output);
            Assert.Contains("0 | " + data + "/docs | 2.94 KB", output);
            Assert.Contains("1 | " + data + "/one.txt | 7 bytes", output);
            Assert.Contains("label BackupsetSizeLabel: \"Selected: 2.94 KB\"", output);

            output = Run("ann", "show\n");
            Assert.Contains("table FilesFoldersTableView (1 rows)", output);
            Assert.Contains("0 | " + data + "/one.txt | 7 bytes", output);
        }

        [Fact]
        public void ReportAddressAndCleanUpSettingsAreCheckedAndKept()
        {
            // With an empty set, Run Backup only alerts. With no address, the label turns red and
            // Run Backup alerts instead of starting; bad@ gets its own red message. A retention of
            // 0 days is not kept, and the field then shows 30.
            var output = Run("bea", "click RunBackupBtn\nalert\n" + string.Format(Add, "$/one.txt")
                + "pick EmailSendOption \"Send a report after every run\"\nset EmailsBox \"\"\nshow\nclick RunBackupBtn\nalert\nset EmailsBox bad@\nshow\n"
                + "set EmailsBox bea@example.com\ncheck RetentionPolicyEnabledCheckBox\nset RetentionPolicyDaysText 0\nshow\nset RetentionPolicyDaysText 12\n");

            Assert.Contains("[alert] Nothing to back up.", output);
            Assert.Contains("label emailReportBottomLabel: \"Please enter an e-mail address for the reports.\" (red)", output);
            Assert.Contains("[alert] Please enter a valid e-mail address for the reports, or choose not to send them.", output);
            Assert.Contains("label emailReportBottomLabel: \"The e-mail address is not valid.\" (red)", output);
            Assert.Contains("text field RetentionPolicyDaysText: \"30\"", output);
            Assert.DoesNotContain("[window] \"Progress\" opened", output);

            output = Run("bea", "show\n");
            Assert.Contains("popup EmailSendOption: \"Send a report after every run\"", output);
            Assert.Contains("label emailReportBottomLabel: \"Reports will be sent to bea@example.com\"", output);
            Assert.Contains("checkbox RetentionPolicyEnabledCheckBox \"\": on", output);
            Assert.Contains("text field RetentionPolicyDaysText: \"12\"", output);
        }

        [Fact]
        public void RunBackupUploadsThenOnlyChangesCancelsReportsAndShowsStatistics()
        {
            // This writes 20 << 20 = 20,971,520 bytes from a fixed seed, the same on every run.
            // The cancel and In progress checks need its upload to be still running when they
            // look.
            var big = new byte[20 << 20];
            new Random(1).NextBytes(big);
            File.WriteAllBytes(Path.Combine(data, "big.bin"), big);
            var polls = string.Concat(Enumerable.Repeat("wait 0.25\nshow Progress\n", 60));

            // The first click starts a backup and the second cancels it. The third starts it
            // again; the polls (60 × 0.25 s) catch it in progress with big.bin listed, and the
            // last wait lets it end.
            var output = Run("cat", string.Format(Add, "$/docs") + string.Format(Add, "$/big.bin") + "pick EmailSendOption \"Send a report after every run\"\n"
                + "click RunBackupBtn\nshow\nclick RunBackupBtn\nwait\nshow Progress\nclick RunBackupBtn\n" + polls + "wait\n");
            Assert.Contains("button RunBackupBtn \"Cancel Backup\"", output);
            Assert.Contains("0 | Backup | Computer | Cloud | In progress", output);
            Assert.Contains("0 | Backup | Computer | Cloud | \u274c Cancelled", output);
            Assert.Contains("| " + data + " | big.bin |", output);

            // a.txt grows from 6 to 11 bytes, so the rerun uploads only that file and counts b.bin
            // and big.bin as unchanged. This holds only if the third run above uploaded all three
            // files.
            File.AppendAllText(Path.Combine(data, "docs", "a.txt"), "more\n");
            output = Run("cat", "click RunBackupBtn\nwait\nclick MoreInfoDisclosure\nshow\npick tasksTableView #0 Status\nshow Statistics\n");
            Assert.Contains("0 | Backup | Computer | Cloud | \u2705 Done", output);
            Assert.Contains("label CounterLabel: \"1 file(s) uploaded (11 bytes)\"", output);
            Assert.Contains("label UnsuccessNotificationLabel: \"2 file(s) unchanged\"", output);
            Assert.Contains("=== \"Statistics\" (key) ===", output);
            Assert.Contains("| 2 file(s) unchanged", output);
            // Each run sends a report, so the cancelled run, the full run and this run leave three
            // files.
            Assert.Equal(3, Directory.GetFiles(Path.Combine(Service.Value.Data.AccountFolder("cat@example.com"), "reports")).Length);
        }

        [Fact]
        public void AnUltraSafeMaxRunAsksForThePassphraseAndKeepsTheRightOne()
        {
            WebAccess.New(new SoapWebBinding(Service.Value.BaseUrl, null, null, null, null, false))
                .SetUltraSafeMax(new Credentials { Login = "max@example.com", Password = "Secret123" }, "my phrase".ToSecureString(), CancellationToken.None);

            var output = Run("max", "click CancelBtn\n" + string.Format(Add, "$/one.txt") + "click RunBackupBtn\nwait\nset PassphraseTextBox wrong\nclick OkBtn\nwait\nshow UltraSafeMAX\n"
                + "set PassphraseTextBox \"my phrase\"\nclick OkBtn\nwait\nshow Progress\n");

            Assert.Contains("label ErrorLabel: \"The passphrase is not correct.\"", output);
            Assert.Contains("0 | Backup | Computer | Cloud | \u2705 Done", output);
            Assert.Contains("UltraSafeMAX - max@example.com", File.ReadAllText(Path.Combine(home, "Library", "Keychains", "login.keychain.plist")));
        }

        [Fact]
        public void TrialAndUsageLabelsShowWhatTheServiceReports()
        {
            var output = Run("tom", "show\n");

            // The pattern accepts 9 or 10 days for the 10-day trial, so either count passes.
            Assert.Matches("label TrialNotificationLabel: \"Your trial period will end in (9|10) days\\. You are free to upgrade at any time\\.\"  links: \"upgrade\"", output);
            Assert.Contains("label UsageNotificationLabel: \"0 bytes (0 %) used of 1 MB\"", output);
        }
    }
}
