using System;
using System.IO;
using ServiceStandIn.Hosting;
using VALSAFEN.Client.Core.DB.Schemas;
using VALSAFEN.Tests.Database;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>The application menu, language choice and the data upgrade at start, run as a user runs the program.</summary>
    public class MenuTests
    {
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => ProgramRun.StartService(null, "menu@", "busy@"));

        const string Login = "set LoginNameCombo {0}@example.com\nset PasswordTextField Secret123\nclick btnSubmit\nwait\n";

        readonly string home = ProgramRun.NewFolder();

        string Run(string actions) => ProgramRun.Run(Service.Value.BaseUrl, home, actions);

        [Fact]
        public void MenuItemsFollowTheLoginState()
        {
            var output = Run("menu\n" + string.Format(Login, "menu") + "menu\n");
            // Items printed before the login window closes were printed while logged out; those
            // after it, while logged in. An item matched together with its newline was printed
            // without (disabled).
            var at = output.IndexOf("[window] \"DorbeVex Login\" closed");

            foreach (var item in new[] { "About\n", "Log In...\n", "Log Out  (disabled)", "Run Backup  (disabled)" })
                Assert.Contains("      " + item, output.Substring(0, at));
            foreach (var item in new[] { "About\n", "Log In...  (disabled)", "Log Out\n", "Run Backup\n" })
                Assert.Contains("      " + item, output.Substring(at));
        }

        [Fact]
        public void LogoutAndQuitAskWhileABackupOrARecoveryRuns()
        {
            var data = Path.Combine(home, "data");
            Directory.CreateDirectory(data);
            // The test expects the backup, and later the recovery, of these 30 MiB to be still
            // running when logout and quit are chosen.
            var big = new byte[30 << 20];
            new Random(1).NextBytes(big);
            File.WriteAllBytes(Path.Combine(data, "big.bin"), big);
            var to = Directory.CreateDirectory(Path.Combine(home, "to")).FullName;

            string output;
            using (var app = new ProgramRun(Service.Value.BaseUrl, home))
            {
                // Do returns once the host has run every action and printed > open. Answering No
                // to the logout prompt leaves the backup running, while Yes ends the session and
                // closes Progress. A new login then backs up the folder and starts recovering it
                // into "to".
                app.Do(string.Format(Login, "busy") + "pick AddRemoveSegmentedControl +\nopen " + data + "\nwait\n"
                    + "menu DorbeVex > Run Backup\nmenu DorbeVex > Log Out\nalert No\nshow\nmenu DorbeVex > Log Out\nalert Yes\n"
                    + string.Format(Login, "busy") + "click RunBackupBtn\nwait\nclick Recovery\nwait\npick browserView #0" + data + "\nwait\nclick Recover\nopen " + to + "\n", "> open");
                // Polls Progress until RecoveryTabTests.RecoverBusy matches, so that quit is asked
                // during the recovery.
                app.ShowUntil("Progress", RecoveryTabTests.RecoverBusy);
                // No must print "did not quit", and the transcript must end with Yes followed by
                // the quit.
                output = app.End("quit\nalert No\nquit\nalert Yes\n");
            }

            Assert.Contains("[alert (critical)] Attention: backup is in progress!\n        Would you like to stop the backup and logout?", output);
            Assert.Contains("> alert No\n> show\n", output);
            Assert.Contains("button RunBackupBtn \"Cancel Backup\"", output);
            Assert.Contains("> alert Yes\n[window] \"DorbeVex - busy@example.com", output);
            Assert.Contains("[window] \"Progress\" closed", output);
            Assert.Contains("[alert (critical)] Attention: recovery is in progress!\n        Would you like to stop the recovery and exit?", output);
            Assert.Contains("> alert No\n[app] did not quit", output);
            Assert.EndsWith("> alert Yes\n[app] quit\n", output);
        }

        [Fact]
        public void TheChosenLanguageIsSavedAndMarkedAtTheNextStart()
        {
            // The menu printed before the choice still marks Language of the system.
            var output = Run("menu\nmenu DorbeVex > Language > English (United States)\n");
            Assert.Contains("          English (United States)\n          -----\n          \u2713 Language of the system", output);
            Assert.Contains("[alert] Please restart the application for the language change to take effect.", output);

            // A second start in the same HOME marks the saved choice.
            Assert.Contains("          \u2713 English (United States)\n          -----\n          Language of the system", Run("menu\n"));
        }

        [Fact]
        public void StartUpgradesTheProfileDatabasesBeforeAnyLogin()
        {
            var profile = Path.Combine(home, "Library/Application Support/DorbeVex/old@example.com");
            Directory.CreateDirectory(profile);
            new DbSchemaConfig().Generate(DatabaseTests.Open(profile, "config.db"), new Version("3.5.1"));
            new DbSchemaProtect().Generate(DatabaseTests.Open(profile, "protect.db"), new Version("3.5.1"));

            Run("wait\nquit\n");

            foreach (var file in new[] { "config.db", "protect.db" })
                Assert.Equal("3.5.2", DatabaseTests.Open(profile, file).ExecuteScalar<string>("SELECT version FROM dbversion"));
        }
    }
}
