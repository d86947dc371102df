/*
 * Runs the program once per Run call and checks what it shows and what it writes under the test's
 * home folder: preferences, keychain, user folder and log. Each test gets a fresh home folder. All
 * tests share one lazily started service with a plain account and an account that needs a PIN.
 */
using System;
using System.IO;
using System.Threading;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>Start, single instance and the login window, run as a user runs the program.</summary>
    public class StartAndLoginTests : IDisposable
    {
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => ProgramRun.StartService(null, "alice@", "pin@:mfa=pin"));

        readonly string home = ProgramRun.NewFolder();

        public void Dispose()
        {
            // An IOException is ignored, so a file still held open does not fail the test.
            try { Directory.Delete(home, true); } catch (IOException) { }
        }

        /// <summary>
        /// The program's working folder under the test home. Each logged-in user gets a subfolder
        /// here, as the good-login test checks.
        /// </summary>
        string WorkingFolder => Path.Combine(home, "Library", "Application Support", "DorbeVex");

        string Run(string actions, params string[] args) => ProgramRun.Run(Service.Value.BaseUrl, home, actions, args);

        const string Login = "set LoginNameCombo {0}\nset PasswordTextField {1}\nclick btnSubmit\nwait\n";

        [Fact]
        public void StartShowsTheLoginWindowWithTheSavedUsersLastLoginAndAutoLogin()
        {
            // Writes a preferences file before start: two saved users, the second as last login,
            // and auto login on.
            Directory.CreateDirectory(Path.Combine(home, "Library", "Preferences"));
            File.WriteAllText(Path.Combine(home, "Library", "Preferences", "com.dorbevex.backup.plist"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>Users</key><array><string>ann@example.com</string>"
                + "<string>bob@example.com</string></array><key>LastLogin</key><string>bob@example.com</string><key>AutoLogin</key><true/></dict></plist>");

            var output = Run("show\n");

            Assert.Contains("[window] \"DorbeVex Login\" opened", output);
            Assert.Contains("combo box LoginNameCombo: \"bob@example.com\"  [ann@example.com | bob@example.com]", output);
            // No password is kept for bob, so "auto login" shows ticked but does not log in.
            Assert.Contains("checkbox AutoLogonBtn \"Log in automatically\": on", output);
        }

        [Fact]
        public void ASecondInstanceExitsAndAScheduledOneSendsAKickstartForItsUser()
        {
            Directory.CreateDirectory(WorkingFolder);
            // Turns DebugMode on in the app config before the first instance starts.
            File.WriteAllText(Path.Combine(WorkingFolder, "app.config"), "<configuration><appSettings><add key=\"DebugMode\" value=\"true\"/></appSettings></configuration>");
            using (var first = new ProgramRun(Service.Value.BaseUrl, home))
            {
                // The running instance listens once it holds the single-instance lock.
                for (int i = 0; i < 300 && !File.Exists(Path.Combine(WorkingFolder, ".messages")); i++)
                    Thread.Sleep(100);

                // A second plain start prints nothing and exits.
                Assert.Equal("", Run(""));
                // A scheduled start with a user name also exits silently, but the first instance's
                // log shows the message it got, carrying that user name.
                Assert.Equal("", Run("", "--scheduled", "--userName", "bob@example.com"));
                // The first instance keeps its login window and ends only on quit.
                Assert.Contains("[window] \"DorbeVex Login\" opened", first.End("wait\nquit\n"));
            }

            var log = Path.Combine(home, ".local", "share", "DorbeVex", "logs", "DorbeVex.log");
            Assert.Contains("Message 1 received, data=[bob@example.com]", File.ReadAllText(log));
        }

        [Fact]
        public void EmptyCredentialsGiveTheAlert()
        {
            var output = Run("set LoginNameCombo alice@example.com\nclick btnSubmit\n");

            Assert.Contains("[alert] Please enter valid login credentials", output);
        }

        [Fact]
        public void AWrongPasswordGivesTheServiceMessageAndClearsThePassword()
        {
            var output = Run(string.Format(Login, "alice@example.com", "wrong") + "alert\nshow\n");

            Assert.Contains("[alert] The user name or password is incorrect.", output);
            // After the refused login, the password field is emptied while the login window stays
            // open.
            Assert.Contains("secure field PasswordTextField: (empty)", output);
            Assert.DoesNotContain("\"DorbeVex Login\" closed", output);
        }

        [Fact]
        public void AGoodLoginMakesTheUserFolderSavesTheUserAndClosesTheLoginWindow()
        {
            var output = Run(string.Format(Login, "alice@example.com", "Secret123"));

            Assert.Contains("[window] \"DorbeVex Login\" closed", output);
            // The user's folder with its config.db exists once login succeeds.
            Assert.True(File.Exists(Path.Combine(WorkingFolder, "alice@example.com", "config.db")));
            var settings = File.ReadAllText(Path.Combine(home, "Library", "Preferences", "com.dorbevex.backup.plist"));
            // The plist uses tab indents. Removing "\r" lets the check pass with either line
            // ending.
            Assert.Contains("<key>LastLogin</key>\n\t<string>alice@example.com</string>", settings.Replace("\r", ""));
            Assert.Contains("<array>\n\t\t<string>alice@example.com</string>\n\t</array>", settings.Replace("\r", ""));
        }

        [Fact]
        public void WithAutoLoginTheNextStartLogsInWithTheKeychainPasswordUntilLogOut()
        {
            // The first run ticks auto login and logs in, so the password is kept for the next
            // start.
            Run("check AutoLogonBtn\n" + string.Format(Login, "alice@example.com", "Secret123"));

            // The second run logs in with no typing; Log Out then removes the keychain entry.
            var output = Run("wait\nmenu \"Log Out\"\nwait\n");

            Assert.Contains("[window] \"DorbeVex Login\" closed", output);
            Assert.Contains("[window] \"DorbeVex - alice@example.com", output);
            Assert.DoesNotContain("alice@example.com", File.ReadAllText(Path.Combine(home, "Library", "Keychains", "login.keychain.plist")));

            // With the keychain entry gone, the third run stays at the login window.
            output = Run("wait\n");
            Assert.Contains("[window] \"DorbeVex Login\" opened", output);
            Assert.DoesNotContain("[window] \"DorbeVex - alice@example.com", output);
        }

        [Fact]
        public void AnAccountThatNeedsACodeOpensTheWizardInsteadOfLoggingIn()
        {
            // For the PIN account, the code wizard opens with no alert. No user folder is made,
            // since the login is not finished.
            var output = Run(string.Format(Login, "pin@example.com", "Secret123"));

            Assert.Contains("[window] \"DorbeVex Security code\" opened", output);
            Assert.DoesNotContain("[alert]", output);
            Assert.False(Directory.Exists(Path.Combine(WorkingFolder, "pin@example.com")));
        }
    }
}
