using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>
    /// The recovery tab as a user runs it: DorbeVex.exe on the host stand-in against the service
    /// stand-in; log in, back up a folder, then browse, search, date, recover and delete.
    /// </summary>
    public class RecoveryTabTests
    {
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => StartService("browse@", "date@", "recover@", "delete@", "keep@:delete=no", "mfa@:mfa=pin"));

        static StandIn StartService(params string[] accounts)
        {
            var options = new StandInOptions { Port = StandInOptions.FreePort(), DataFolder = NewFolder() };
            options.Accounts.AddRange(accounts.Select(a => a.Replace("@", "@example.com:Secret123")));
            return StandIn.Start(options, TextWriter.Null);
        }

        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rec-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>A folder to back up: docs/a.txt and b.txt.</summary>
        static string NewData()
        {
            var data = Directory.CreateDirectory(Path.Combine(NewFolder(), "data", "docs")).Parent.FullName;
            File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "one");
            File.WriteAllText(Path.Combine(data, "b.txt"), "bee");
            return data;
        }

        static string Tree(string path) => "pick browserView #0" + path + "\nwait\nshow\n";

        const string RecoverDone = @"\| Recover \|[^\n]*Done";

        /// <summary>The program, fed typed actions a batch at a time.</summary>
        sealed class App : IDisposable
        {
            readonly Process process;
            readonly StringBuilder output = new StringBuilder();
            int batches;

            public App(string url, string args = "")
            {
                var exe = Enumerable.Range(0, 8).Select(i => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Concat(Enumerable.Repeat("../", i)), "004_DorbeVex/bin/Debug/DorbeVex.exe"))).First(File.Exists);
                var info = new ProcessStartInfo("mono", $"\"{exe}\" --infiniscaleServer {url} --backupServer {url} --uploadServer {url} --centralMngmtServer {url} --emailServer {url} {args}")
                {
                    UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                };
                info.EnvironmentVariables["HOME"] = NewFolder();
                process = Process.Start(info);
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            /// <summary>Runs the actions and a wait (or until the program prints the text); returns what it printed.</summary>
            public string Do(string actions, string until = null)
            {
                // The host answers an unknown action when the actions before it are done.
                var batch = "batch" + ++batches;
                int start;
                lock (output) start = output.Length;
                process.StandardInput.Write(actions + (until == null ? "wait\n" : "") + batch + "\n");
                process.StandardInput.Flush();
                string text;
                do
                {
                    Thread.Sleep(100);
                    lock (output) text = output.ToString(start, output.Length - start);
                } while (!process.HasExited && !(text.Contains("(unknown action " + batch) && text.Contains(until ?? "")));
                return text;
            }

            public string LogInAndBackUp(string user, string data)
            {
                Do("set LoginNameCombo " + user + "@example.com\nset PasswordTextField Secret123\nclick btnSubmit\nwait\npick AddRemoveSegmentedControl +\nopen " + data + "\nwait\n");
                BackUp(1);
                return Do("click Recovery\nwait\nshow\n");
            }

            /// <summary>Runs a backup until the progress window shows the n-th one done.</summary>
            public void BackUp(int n) => Until(@"\| Backup \|[^\n]*Done", n, Do("click RunBackupBtn\n"));

            public string Until(string row, int n, string text = "")
            {
                for (var i = 0; i < 60 && Regex.Matches(text, row).Count < n; i++)
                    text += Do("wait 0.5\nshow Progress\n");
                return text;
            }

            public void Dispose()
            {
                process.StandardInput.Close();
                if (!process.WaitForExit(60000))
                    process.Kill();
                process.Dispose();
            }
        }

        [Fact]
        public void BrowseShowsTheComputerFoldersFileAndVersionsAndRefreshReloads()
        {
            var data = NewData();
            using (var app = new App(Service.Value.BaseUrl))
            {
                Assert.Contains("column 0: " + Environment.MachineName + " >", app.LogInAndBackUp("browse", data));
                var shown = app.Do(Tree(data + "/docs/a.txt"));
                Assert.Contains("*docs > | b.txt", shown);
                Assert.Matches("label filenameLabel: \"a.txt\"\n *popup versionsPopup: \"[^\"]+\"  \\[[^|]*\\]", shown);

                File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "two");
                app.Do("click Backup\n");
                app.BackUp(2);
                Assert.Matches("popup versionsPopup: \"[^\"]+\"  \\[[^|]+\\|[^|]+\\]", app.Do("click Recovery\nclick Refresh\nwait\n" + Tree(data + "/docs/a.txt")));
            }
        }

        [Fact]
        public void SearchFindsTheFileByNameAndAFailingSearchAlerts()
        {
            var data = NewData();
            using (var service = StartService("search@"))
            using (var app = new App(service.BaseUrl))
            {
                app.LogInAndBackUp("search", data);
                var found = app.Do("enter searchField a.txt\n" + Tree(data + "/docs/a.txt"));
                Assert.Contains("*a.txt", found);
                Assert.DoesNotContain("b.txt", found);

                service.Dispose();
                Assert.Contains("[alert (critical)] The search failed.", app.Do("enter searchField b.txt\n"));
            }
        }

        [Fact]
        public void ADateRecoversTheVersionOfThatTimeAndClearingItTheLatest()
        {
            var data = NewData();
            string first = NewFolder(), latest = NewFolder();
            using (var app = new App(Service.Value.BaseUrl))
            {
                app.LogInAndBackUp("date", data);
                var between = DateTime.Now.AddSeconds(1);
                Thread.Sleep(2000);
                File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "two");
                app.Do("click Backup\n");
                app.BackUp(2);

                app.Until(RecoverDone, 1, app.Do("click Recovery\n" + Tree(data + "/docs/a.txt") + "click selectRecoveryDateButton\ndate datePicker "
                    + between.ToString("yyyy-MM-dd HH:mm:ss") + "\nclick Recover\nopen " + first + "\n"));
                app.Until(RecoverDone, 2, app.Do("click selectRecoveryDateButton\nclick \"Last file versions\"\nclick Recover\nopen " + latest + "\n"));
            }
            Assert.Equal("one", File.ReadAllText(Path.Combine(first, "a.txt")));
            Assert.Equal("two", File.ReadAllText(Path.Combine(latest, "a.txt")));
        }

        [Fact]
        public void RecoverWritesTheFolderAsksOnConflictsAndRefusesASecondSessionWhileOneRuns()
        {
            var data = NewData();
            var big = new byte[40000000];
            new Random(1).NextBytes(big);
            File.WriteAllBytes(Path.Combine(data, "big.bin"), big);
            var to = NewFolder();
            using (var app = new App(Service.Value.BaseUrl))
            {
                app.LogInAndBackUp("recover", data);
                // The second Recover comes while the big file is being recovered.
                Assert.Contains("[alert] A recovery session is still in progress.", app.Do(Tree(data) + "click Recover\nopen " + to + "\nwait 0.5\nclick Recover\n"));
                app.Until(RecoverDone, 1, app.Do("alert\n"));
                Assert.Equal("one", File.ReadAllText(Path.Combine(to, "data", "docs", "a.txt")));
                Assert.Equal(big, File.ReadAllBytes(Path.Combine(to, "data", "big.bin")));

                File.WriteAllText(Path.Combine(to, "data", "b.txt"), "changed here");
                var asked = app.Do("click Recover\nopen " + to + "\n", "[ ] Apply to all\n        buttons: [Skip] [Stop] [Replace]");
                asked = app.Until(RecoverDone, 2, asked + app.Do("check \"Apply to all\"\nalert Replace\n"));
                Assert.Single(Regex.Matches(asked, "already exists in"));
            }
            Assert.Equal("bee", File.ReadAllText(Path.Combine(to, "data", "b.txt")));
            Directory.Delete(to, true);
            Directory.Delete(Path.GetDirectoryName(data), true);
        }

        [Fact]
        public void AnUltraSafeMaxAccountRecoversWithThePassphraseItIsAskedFor()
        {
            var data = NewData();
            var to = NewFolder();
            using (var app = new App(Service.Value.BaseUrl))
            {
                app.Do("click CreateAnAccountLabel \"Sign up\"\nset firstNameTextField \"Max Power\"\nset emailTextField max@example.com\nset passwordTextField Winter2024x\n"
                    + "set confirmPasswordTextField Winter2024x\ncheck checkBoxIsUltrasafeMax\nset passPhraseTextField \"my secret phrase 1\"\n"
                    + "set passPhraseConfirmTextField \"my secret phrase 1\"\nclick btnCreate\nwait\npick AddRemoveSegmentedControl +\nopen " + data + "\n");
                app.BackUp(1);
                Assert.Contains("[sheet] \"UltraSafeMAX\"", app.Do("click Recovery\nwait\n" + Tree(data + "/b.txt") + "click Recover\n"));
                app.Until(RecoverDone, 1, app.Do("set PassphraseTextBox \"my secret phrase 1\"\nclick OkBtn\nwait\nopen " + to + "\n"));
            }
            Assert.Equal("bee", File.ReadAllText(Path.Combine(to, "b.txt")));
        }

        [Fact]
        public void DeleteRemovesTheItemsFromTreeAndServiceOnlyWhereTheAccountAllowsIt()
        {
            var data = NewData();
            using (var app = new App(Service.Value.BaseUrl))
            {
                app.LogInAndBackUp("delete", data);
                Assert.Contains("[alert (critical)] Do you want to permanently delete the selected items?", app.Do(Tree(data + "/docs") + "click deleteButton\n"));
                Assert.DoesNotContain("docs >", app.Do("alert \"Delete Items\"\nwait\nclick Refresh\nwait\n" + Tree(data)));
                Assert.DoesNotContain(Service.Value.Files.Load("delete@example.com", Environment.MachineName).Files, f => f.FullPath.Contains("/docs/"));
            }
            using (var app = new App(Service.Value.BaseUrl))
            {
                app.LogInAndBackUp("keep", data);
                var shown = app.Do(Tree(data));
                Assert.Contains("button recoverButton \"Recover\"", shown);
                Assert.DoesNotContain("deleteButton", shown);
            }
        }

        [Fact]
        public void AnAccountWhoseMfaIsNoLongerValidIsLoggedOutWhenTheTabLoads()
        {
            string pin = null;
            Service.Value.Log.LineWritten += line => pin = Regex.Match(line, @"code for mfa@example.com .*: (\d{6})$") is Match m && m.Success ? m.Groups[1].Value : pin;
            // A new device id on every call: the device the code authorised is not the one that asks next.
            using (var app = new App(Service.Value.BaseUrl, "--randomizeDeviceId"))
            {
                app.Do("set LoginNameCombo mfa@example.com\nset PasswordTextField Secret123\nclick btnSubmit\nwait\nclick Send\n");
                var shown = app.Do("set Pin " + pin + "\nclick btnLogin\nwait\nclick Recovery\n");
                Assert.Contains("[alert] Multi-factor authentication problem: This device is not authorised.", shown);
                shown = app.Do("alert\n");
                Assert.Contains("[window] \"DorbeVex - mfa@example.com - " + Environment.MachineName + "\" closed", shown);
                Assert.Contains("[window] \"DorbeVex Login\" opened", shown);
            }
        }
    }
}
