using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>
    /// The program started as a user starts it: DorbeVex.exe under Mono on the host stand-in, with
    /// HOME in a scratch folder, the service stand-in on 127.0.0.1 and typed actions.
    /// </summary>
    public class StartAndLoginTests : IDisposable
    {
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() =>
        {
            var options = new StandInOptions { Port = StandInOptions.FreePort(), DataFolder = NewHome() };
            options.Accounts.Add("alice@example.com:Secret123");
            options.Accounts.Add("pin@example.com:Secret123:mfa=pin");
            return StandIn.Start(options, TextWriter.Null);
        });

        static readonly string Program = FindProgram();

        readonly string home = NewHome();

        public void Dispose()
        {
            try { Directory.Delete(home, true); } catch (IOException) { }
        }

        string WorkingFolder => Path.Combine(home, "Library", "Application Support", "DorbeVex");

        static string NewHome()
        {
            var home = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            return home;
        }

        static string FindProgram()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var exe = Path.Combine(dir.FullName, "004_DorbeVex", "bin", "Debug", "DorbeVex.exe");
                if (File.Exists(exe))
                    return exe;
            }
            throw new FileNotFoundException("DorbeVex.exe is not built");
        }

        Process Start(string actions, params string[] args)
        {
            var url = Service.Value.BaseUrl;
            var info = new ProcessStartInfo("mono", string.Format("\"{0}\" --infiniscaleServer {1} --backupServer {1} --uploadServer {1} --centralMngmtServer {1} --emailServer {1} {2}",
                Program, url, string.Join(" ", args)))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            var process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            if (actions != null)
            {
                process.StandardInput.Write(actions);
                process.StandardInput.Close();
            }
            return process;
        }

        string Run(string actions, params string[] args)
        {
            using (var process = Start(actions, args))
            {
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "the program did not end");
                return output;
            }
        }

        const string Login = "set LoginNameCombo {0}\nset PasswordTextField {1}\nclick btnSubmit\nwait\n";

        [Fact]
        public void StartShowsTheLoginWindowWithTheSavedUsersLastLoginAndAutoLogin()
        {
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
            File.WriteAllText(Path.Combine(WorkingFolder, "app.config"), "<configuration><appSettings><add key=\"DebugMode\" value=\"true\"/></appSettings></configuration>");
            using (var first = Start(null))
            {
                // The running instance listens once it holds the single-instance lock.
                for (int i = 0; i < 300 && !File.Exists(Path.Combine(WorkingFolder, ".messages")); i++)
                    Thread.Sleep(100);

                Assert.Equal("", Run(""));
                Assert.Equal("", Run("", "--scheduled", "--userName", "bob@example.com"));
                first.StandardInput.Close();
                Assert.Contains("[window] \"DorbeVex Login\" opened", first.StandardOutput.ReadToEnd());
                Assert.True(first.WaitForExit(60000));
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
            Assert.Contains("secure field PasswordTextField: (empty)", output);
            Assert.DoesNotContain("\"DorbeVex Login\" closed", output);
        }

        [Fact]
        public void AGoodLoginMakesTheUserFolderSavesTheUserAndClosesTheLoginWindow()
        {
            var output = Run(string.Format(Login, "alice@example.com", "Secret123"));

            Assert.Contains("[window] \"DorbeVex Login\" closed", output);
            Assert.True(File.Exists(Path.Combine(WorkingFolder, "alice@example.com", "config.db")));
            var settings = File.ReadAllText(Path.Combine(home, "Library", "Preferences", "com.dorbevex.backup.plist"));
            Assert.Contains("<key>LastLogin</key>\n\t<string>alice@example.com</string>", settings.Replace("\r", ""));
            Assert.Contains("<array>\n\t\t<string>alice@example.com</string>\n\t</array>", settings.Replace("\r", ""));
        }

        [Fact]
        public void WithAutoLoginTheNextStartLogsInWithTheKeychainPassword()
        {
            Run("check AutoLogonBtn\n" + string.Format(Login, "alice@example.com", "Secret123"));

            var output = Run("wait\n");

            Assert.Contains("[window] \"DorbeVex Login\" closed", output);
            Assert.Contains("[window] \"DorbeVex - alice@example.com", output);
        }

        [Fact]
        public void AnAccountThatNeedsACodeOpensTheWizardInsteadOfLoggingIn()
        {
            var output = Run(string.Format(Login, "pin@example.com", "Secret123"));

            Assert.Contains("[window] \"DorbeVex Security code\" opened", output);
            Assert.DoesNotContain("[alert]", output);
            Assert.False(Directory.Exists(Path.Combine(WorkingFolder, "pin@example.com")));
        }
    }
}
