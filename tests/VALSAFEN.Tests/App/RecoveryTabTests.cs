/*
 * Drives the running program through its recovery tab with text scripts of UI actions and checks
 * the window text each script returns. Most tests call LogInAndBackUp, which logs in, adds a fresh
 * data folder, runs one backup and opens the Recovery tab. After that, Tree selects paths in the
 * browser and Until polls the progress window. Backups and recoveries finish in the background, so
 * a test waits for the n-th Done row of the progress window rather than for a fixed time. The
 * search test starts its own service; the other tests share one service and log in under different
 * accounts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>The recovery tab as a user runs it: log in, back up a folder, then browse, search, date, recover and delete.</summary>
    public class RecoveryTabTests
    {
        /// <summary>
        /// Started on first use and shared by every test here that reads Service.Value. Each string
        /// is an account prefix, some with options such as mfa=pin or delete=no. Tests that share
        /// the service therefore still log in as different users.
        /// </summary>
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => ProgramRun.StartService(null, "browse@", "date@", "recover@", "delete@", "keep@:delete=no", "mfa@:mfa=pin"));

        static string NewFolder() => ProgramRun.NewFolder();

        /// <summary>A folder to back up: docs/a.txt and b.txt.</summary>
        static string NewData()
        {
            // CreateDirectory returns data/docs, so Parent is the data folder itself. The tests'
            // tree paths rely on the layout data/docs/a.txt and data/b.txt.
            var data = Directory.CreateDirectory(Path.Combine(NewFolder(), "data", "docs")).Parent.FullName;
            File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "one");
            File.WriteAllText(Path.Combine(data, "b.txt"), "bee");
            return data;
        }

        /// <summary>
        /// Selects path in column 0 of the browser view, waits for it to load and prints the
        /// window. A "|" inside path picks several items at once, as in the first browse check.
        /// </summary>
        static string Tree(string path) => "pick browserView #0" + path + "\nwait\nshow\n";

        /// <summary>
        /// Matches one row of the progress window text. Because of [^\n]*, "Recover" and "Done"
        /// must be on the same row, and counting matches counts finished recoveries.
        /// </summary>
        const string RecoverDone = @"\| Recover \|[^\n]*Done";
        public const string RecoverBusy = @"\| Recover \|[^\n]*In progress";

        /// <summary>
        /// Each run gets a new working folder from NewFolder, so nothing saved by one test's run is
        /// there for another.
        /// </summary>
        static ProgramRun Start(StandIn service, params string[] args) => new ProgramRun(service.BaseUrl, NewFolder(), null, args);

        static string LogInAndBackUp(ProgramRun app, string user, string data)
        {
            // Logs in with the account's password and adds the data folder through the "+" segment
            // and its open dialog. One backup must then finish before the Recovery tab has
            // anything to show.
            app.Do("set LoginNameCombo " + user + "@example.com\nset PasswordTextField Secret123\nclick btnSubmit\nwait\npick AddRemoveSegmentedControl +\nopen " + data + "\nwait\n");
            BackUp(app, 1);
            return app.Do("click Recovery\nwait\nshow\n");
        }

        /// <summary>Runs a backup until the progress window shows the n-th one done.</summary>
        static void BackUp(ProgramRun app, int n) => Until(app, @"\| Backup \|[^\n]*Done", n, app.Do("click RunBackupBtn\n"));

        /// <summary>Shows the progress window until it has n rows that match.</summary>
        static string Until(ProgramRun app, string row, int n, string text = "")
        {
            // Polls at most 60 times, half a second apart, so about 30 seconds, and appends each
            // output to text. The pattern is counted over all text gathered so far, including the
            // text passed in. With n = 1 and a Done row already in text, no poll runs. Reaching
            // the limit does not fail here; the caller's later asserts report it.
            for (var i = 0; i < 60 && Regex.Matches(text, row).Count < n; i++)
                text += app.Do("wait 0.5\nshow Progress\n");
            return text;
        }

        [Fact]
        public void BrowseShowsTheComputerFoldersFileAndVersionsAndRefreshReloads()
        {
            var data = NewData();
            using (var app = Start(Service.Value))
            {
                // The root column of the tree is the computer, named after the machine the test
                // runs on.
                Assert.Contains("column 0: " + Environment.MachineName + " >", LogInAndBackUp(app, "browse", data));
                // A folder and a file picked together, before any file was shown alone: no details to show yet.
                Assert.Contains("*docs > | *b.txt", app.Do(Tree(data + "/docs|b.txt")));
                // Picking a folder and a file together must not raise a null reference inside the
                // program.
                Assert.DoesNotContain("NullReferenceException", app.Errors);
                var shown = app.Do(Tree(data + "/docs/a.txt"));
                Assert.Contains("*docs > | b.txt", shown);
                // The popup shows its current item in quotes, then two spaces and the bracketed
                // item list. With [^|]* the list holds exactly one version, since items are
                // separated by "|"; the check on the second backup uses [^|]+\|[^|]+ for exactly
                // two.
                Assert.Matches("label filenameLabel: \"a.txt\"\n *popup versionsPopup: \"[^\"]+\"  \\[[^|]*\\]", shown);

                // Changes a.txt and adds c.txt, then backs up again from the Backup tab. Refresh
                // must reload the tree so that c.txt shows next to a.txt.
                File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "two");
                File.WriteAllText(Path.Combine(data, "docs", "c.txt"), "new");
                app.Do("click Backup\n");
                BackUp(app, 2);
                shown = app.Do("click Recovery\nclick Refresh\nwait\n" + Tree(data + "/docs/a.txt"));
                Assert.Contains("*a.txt | c.txt", shown);
                Assert.Matches("popup versionsPopup: \"[^\"]+\"  \\[[^|]+\\|[^|]+\\]", shown);
            }
        }

        [Fact]
        public void SearchFindsTheFileByNameAndAFailingSearchAlerts()
        {
            var data = NewData();
            using (var service = ProgramRun.StartService(null, "search@"))
            using (var app = Start(service))
            {
                LogInAndBackUp(app, "search", data);
                // The search narrows the tree to matching files, so b.txt must be gone from the
                // view.
                var found = app.Do("enter searchField a.txt\n" + Tree(data + "/docs/a.txt"));
                Assert.Contains("*a.txt", found);
                Assert.DoesNotContain("b.txt", found);

                // With the service stopped, the next search request fails, and the program must
                // answer with a critical alert.
                service.Dispose();
                Assert.Contains("[alert (critical)] The search failed.", app.Do("enter searchField b.txt\n"));
            }
        }

        [Fact]
        public void ADateRecoversTheVersionOfThatTimeAndClearingItTheLatest()
        {
            var data = NewData();
            string first = NewFolder(), latest = NewFolder();
            using (var app = Start(Service.Value))
            {
                LogInAndBackUp(app, "date", data);
                // The time of the first version as the versions list shows it, to the second.
                var shown = DateTime.Parse(Regex.Match(app.Do(Tree(data + "/docs/a.txt")), "popup versionsPopup: \"([^,]+),").Groups[1].Value);
                // The sleep puts the second version at least two seconds after the first, so a
                // time given to the second cannot select both.
                Thread.Sleep(2000);
                File.WriteAllText(Path.Combine(data, "docs", "a.txt"), "two");
                app.Do("click Backup\n");
                BackUp(app, 2);

                // Sets the date picker to the first version's time, recovers a.txt into first, and
                // waits for the first Recover Done row.
                Until(app, RecoverDone, 1, app.Do("click Recovery\n" + Tree(data + "/docs/a.txt") + "click selectRecoveryDateButton\ndate datePicker "
                    + shown.ToString("yyyy-MM-dd HH:mm:ss") + "\nclick Recover\nopen " + first + "\n"));
                // "Last file versions" clears the chosen date. The second recovery, waited for as
                // the second Done row, then writes the latest version into latest.
                Until(app, RecoverDone, 2, app.Do("click selectRecoveryDateButton\nclick \"Last file versions\"\nclick Recover\nopen " + latest + "\n"));
            }
            // A single recovered file lands directly in the target folder, while a recovered
            // folder is recreated by name under it.
            Assert.Equal("one", File.ReadAllText(Path.Combine(first, "a.txt")));
            Assert.Equal("two", File.ReadAllText(Path.Combine(latest, "a.txt")));
        }

        [Fact]
        public void RecoverWritesTheFolderAsksOnConflictsAndRefusesASecondSessionWhileOneRuns()
        {
            var data = NewData();
            // 40,000,000 bytes make the recovery long enough for a second Recover to arrive while
            // it runs. Seed 1 makes the content the same on every run.
            var big = new byte[40000000];
            new Random(1).NextBytes(big);
            File.WriteAllBytes(Path.Combine(data, "big.bin"), big);
            var to = NewFolder();
            using (var app = Start(Service.Value))
            {
                LogInAndBackUp(app, "recover", data);
                // The second Recover comes while the progress window shows the big file being recovered.
                app.Do(Tree(data) + "click Recover\nopen " + to + "\n", "> open");
                // Shows the Progress window until the busy row appears, so the next click lands
                // during the session.
                app.ShowUntil("Progress", RecoverBusy);
                Assert.Contains("[alert] A recovery session is still in progress.", app.Do("click Recover\n"));
                // The bare alert action dismisses the refusal; then the test waits for the first
                // recovery to finish.
                Until(app, RecoverDone, 1, app.Do("alert\n"));
                // Recovering the data folder recreates it as to/data, with the same files inside.
                Assert.Equal("one", File.ReadAllText(Path.Combine(to, "data", "docs", "a.txt")));
                Assert.Equal(big, File.ReadAllBytes(Path.Combine(to, "data", "big.bin")));

                // The local edit gives b.txt content that differs from the backup, so recovering
                // into the same folder meets a conflict.
                File.WriteAllText(Path.Combine(to, "data", "b.txt"), "changed here");
                var asked = app.Do("click Recover\nopen " + to + "\n", "[ ] Apply to all\n        buttons: [Skip] [Stop] [Replace]");
                // Ticking Apply to all before Replace answers the question for every conflict. The
                // single "already exists in" match shows the question came up once.
                asked = Until(app, RecoverDone, 2, asked + app.Do("check \"Apply to all\"\nalert Replace\n"));
                Assert.Single(Regex.Matches(asked, "already exists in"));
            }
            // Replace overwrote the local edit with the backed-up text.
            Assert.Equal("bee", File.ReadAllText(Path.Combine(to, "data", "b.txt")));
            Directory.Delete(to, true);
            // The parent of data is the folder from NewFolder, so this removes the whole copy,
            // including the large file.
            Directory.Delete(Path.GetDirectoryName(data), true);
        }

        [Fact]
        public void AnUltraSafeMaxAccountRecoversWithThePassphraseItIsAskedFor()
        {
            var data = NewData();
            var to = NewFolder();
            using (var app = Start(Service.Value))
            {
                // Signs up a new account with the UltraSafeMax box ticked and a passphrase, then
                // adds the data folder. The account is logged in as soon as it is created.
                app.Do("click CreateAnAccountLabel \"Sign up\"\nset firstNameTextField \"Max Power\"\nset emailTextField max@example.com\nset passwordTextField Winter2024x\n"
                    + "set confirmPasswordTextField Winter2024x\ncheck checkBoxIsUltrasafeMax\nset passPhraseTextField \"my secret phrase 1\"\n"
                    + "set passPhraseConfirmTextField \"my secret phrase 1\"\nclick btnCreate\nwait\npick AddRemoveSegmentedControl +\nopen " + data + "\n");
                BackUp(app, 1);
                // On this account, Recover first opens a sheet that asks for the passphrase,
                // before any target folder is chosen.
                Assert.Contains("[sheet] \"UltraSafeMAX\"", app.Do("click Recovery\nwait\n" + Tree(data + "/b.txt") + "click Recover\n"));
                // The passphrase is given before the target folder; b.txt, picked alone, lands
                // directly in to.
                Until(app, RecoverDone, 1, app.Do("set PassphraseTextBox \"my secret phrase 1\"\nclick OkBtn\nwait\nopen " + to + "\n"));
            }
            Assert.Equal("bee", File.ReadAllText(Path.Combine(to, "b.txt")));
        }

        [Fact]
        public void DeleteRemovesTheItemsFromTreeAndServiceOnlyWhereTheAccountAllowsIt()
        {
            var data = NewData();
            using (var app = Start(Service.Value))
            {
                LogInAndBackUp(app, "delete", data);
                // Delete asks for a critical confirmation first.
                Assert.Contains("[alert (critical)] Do you want to permanently delete the selected items?", app.Do(Tree(data + "/docs") + "click deleteButton\n"));
                // Confirming with "Delete Items" and refreshing removes docs from the tree.
                Assert.DoesNotContain("docs >", app.Do("alert \"Delete Items\"\nwait\nclick Refresh\nwait\n" + Tree(data)));
                // The items are also gone from what the service stores for this login and machine.
                Assert.DoesNotContain(Service.Value.Files.Load("delete@example.com", Environment.MachineName).Files, f => f.FullPath.Contains("/docs/"));
            }
            using (var app = Start(Service.Value))
            {
                // The keep account carries delete=no. Its tree offers Recover but no delete
                // button.
                LogInAndBackUp(app, "keep", data);
                var shown = app.Do(Tree(data));
                Assert.Contains("button recoverButton \"Recover\"", shown);
                Assert.DoesNotContain("deleteButton", shown);
            }
        }

        [Fact]
        public void AnAccountWhoseMfaIsNoLongerValidIsLoggedOutWhenTheTabLoads()
        {
            string pin = null;
            // Keeps the six-digit code from the last log line written for this account; lines that
            // don't match leave pin as it was.
            Service.Value.Log.LineWritten += line => pin = Regex.Match(line, @"code for mfa@example.com .*: (\d{6})$") is Match m && m.Success ? m.Groups[1].Value : pin;
            // A new device id on every call: the device the code authorised is not the one that asks next.
            using (var app = Start(Service.Value, "--randomizeDeviceId"))
            {
                app.Do("set LoginNameCombo mfa@example.com\nset PasswordTextField Secret123\nclick btnSubmit\nwait\nclick Send\n");
                // The code is accepted at login. Opening Recovery checks again under a new device
                // id, and the service refuses it.
                var shown = app.Do("set Pin " + pin + "\nclick btnLogin\nwait\nclick Recovery\n");
                Assert.Contains("[alert] Multi-factor authentication problem: This device is not authorised.", shown);
                // Dismissing the alert closes the main window and reopens the login window, so the
                // user is logged out.
                shown = app.Do("alert\n");
                Assert.Contains("[window] \"DorbeVex - mfa@example.com - " + Environment.MachineName + "\" closed", shown);
                Assert.Contains("[window] \"DorbeVex Login\" opened", shown);
            }
        }
    }
}
