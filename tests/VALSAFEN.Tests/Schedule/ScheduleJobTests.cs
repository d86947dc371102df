/*
 * Drives the program through typed scripts against a service that is started once and shared by
 * the class, checking the schedule sheet and scheduled starts from the user's side. Each test gets
 * its own home folder, in which the program writes its launchd plist and a launchctl record. The
 * service keeps the reports the client sends in the account's monitoring folder. Heard reads those
 * reports back after the program has ended, and the tests count them.
 */
using System;
using System.IO;
using System.Linq;
using ServiceStandIn.Hosting;
using VALSAFEN.Tests.App;
using Xunit;

namespace VALSAFEN.Tests.Schedule
{
    /// <summary>The schedule sheet and scheduled runs as a user meets them (/bin/launchctl is the stand-in .ci/run installs).</summary>
    public class ScheduleJobTests : IDisposable
    {
        /// <summary>
        /// These are the texts passed with each script: the sheet's hidden notice for steps that
        /// close the sheet, and the backup button for steps that show the main window.
        /// </summary>
        const string User = "sam@example.com", Hidden = "\"Schedule\" hidden", Shown = "RunBackupBtn";
        /// <summary>
        /// The script signs in with auto logon checked, so the password is kept; the second test's
        /// unattended scheduled start depends on that kept password.
        /// </summary>
        const string Login = "set LoginNameCombo " + User + "\nset PasswordTextField Secret123\ncheck AutoLogonBtn\nclick btnSubmit\nwait\n";
        /// <summary>
        /// The field is static and Lazy, so the service starts on first use and every test in the
        /// class shares it, although xUnit builds a new class instance per test.
        /// </summary>
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => ProgramRun.StartService(null, "sam@"));
        /// <summary>
        /// A fresh home folder per test instance, which keeps the plists and data of one test apart
        /// from another's; Dispose deletes it.
        /// </summary>
        readonly string home = ProgramRun.NewFolder();

        public void Dispose() => Directory.Delete(home, true);

        /// <summary>
        /// This yields null when the plist is absent, so Assert.Null(Plist) checks that the job was
        /// removed.
        /// </summary>
        string Plist => File.Exists(PlistPath) ? File.ReadAllText(PlistPath) : null;
        string PlistPath => Path.Combine(home, "Library", "LaunchAgents", "com.dorbevex.backup.scheduledBackup.plist");

        ProgramRun Start() => new ProgramRun(Service.Value.BaseUrl, home);

        /// <summary>A start as launchd makes it: nothing typed (its input is /dev/null); what it printed.</summary>
        string Scheduled() => ProgramRun.Run(Service.Value.BaseUrl, home, "", "--scheduled", "--userName", User);

        /// <summary>
        /// The report files are sorted by path and filtered by their Kind element, so Last() is the
        /// last report by file name.
        /// </summary>
        string[] Heard(string kind) => Directory.GetFiles(Path.Combine(Service.Value.Data.AccountFolder(User), "monitoring")).OrderBy(f => f)
            .Select(File.ReadAllText).Where(x => x.Contains("<Kind>" + kind + "</Kind>")).ToArray();

        [Fact]
        public void TheSheetWritesReadsAndRemovesTheLaunchdJob()
        {
            using (var app = Start())
            {
                // Every day at 09:30 must become one calendar dictionary with Minute 30 and Hour
                // 9.
                app.Do(Login + "click \"Schedule...\"\npick ScheduleTypePopup \"Every day\"\ndate EveryDayTime 09:30\nclick OK\n", Hidden);
                Assert.Contains("<key>StartCalendarInterval</key>\n\t<dict>\n\t\t<key>Minute</key>\n\t\t<integer>30</integer>\n\t\t<key>Hour</key>\n\t\t<integer>9</integer>", Plist);
                Assert.Contains("WhenScheduledLabel: \"Daily at 09:30\"", app.Do("show\n", Shown));
                Assert.Contains("EveryDayTime: 09:30", app.Do("click \"Schedule...\"\nshow Schedule\n", "OK"));

                app.Do("pick ScheduleTypePopup \"Day of week\"\ncheck WeeklyMonday\ncheck WeeklyThursday\ndate WeeklyTimePicker 22:05\nclick OK\n", Hidden);
                // Monday and Thursday at 22:05 give an array with one dictionary per day: the
                // first ends with Weekday 1, and the second holds Minute 5, Hour 22 and Weekday 4.
                Assert.Contains("<integer>1</integer>\n\t\t</dict>\n\t\t<dict>\n\t\t\t<key>Minute</key>\n\t\t\t<integer>5</integer>\n\t\t\t<key>Hour</key>\n\t\t\t<integer>22</integer>\n\t\t\t<key>Weekday</key>\n\t\t\t<integer>4</integer>\n\t\t</dict>\n\t</array>", Plist);
                var sheet = app.Do("click \"Schedule...\"\nshow Schedule\n", "OK");
                Assert.Contains("WeeklyMonday \"Monday\": on", sheet);
                Assert.Contains("WeeklyThursday \"Thursday\": on", sheet);

                app.Do("pick ScheduleTypePopup \"Repeat interval\"\nset RepeatIntervalValue 2\npick RepeatIntervalPopup hours\nclick OK\n", Hidden);
                // Two hours becomes StartInterval 2 × 3600 = 7200 seconds.
                Assert.Contains("<key>StartInterval</key>\n\t<integer>7200</integer>", Plist);
                app.Do("click \"Schedule...\"\npick ScheduleTypePopup Off\nclick Cancel\n", Hidden);
                // Cancel discards the Off choice, so the plist and the label keep the two-hour
                // interval.
                Assert.Contains("<integer>7200</integer>", Plist);
                Assert.Contains("WhenScheduledLabel: \"Every 2 hours\"", app.Do("show\n", Shown));

                app.Do("click \"Schedule...\"\npick ScheduleTypePopup Off\nclick OK\n", Hidden);
                // Off with OK deletes the plist and empties the launchctl.loaded record.
                Assert.Null(Plist);
                Assert.DoesNotContain("WhenScheduledLabel", app.Do("show\n", Shown));
                Assert.Equal("", File.ReadAllText(Path.Combine(home, "Library", "launchctl.loaded")));
                app.Do("wait 2\n", "wait 2");
                app.End();
            }
            var heard = Heard("BackupConfigured");
            // Four reports: daily, weekly, interval and Off. The cancelled sheet sends none.
            Assert.Equal(4, heard.Length);
            Assert.Contains("<IsScheduled>false</IsScheduled>", heard.Last());
        }

        [Fact]
        public void AScheduledStartBacksUpInTheRunningProgramOrLogsInBacksUpAndQuits()
        {
            var data = Directory.CreateDirectory(Path.Combine(home, "data")).FullName;
            File.WriteAllText(Path.Combine(data, "a.txt"), "one");
            using (var app = Start())
            {
                // The + button adds the data folder as a backup source, which then holds only
                // a.txt.
                app.Do(Login + "pick AddRemoveSegmentedControl +\nopen " + data + "\nwait\nshow\n", Shown);
                // launchd starts a second instance, which hands the run to the running one.
                Assert.Equal("", Scheduled());
                // The running instance does the backup, so its own Progress window opens and it
                // uploads the one file.
                app.Do("", "[window] \"Progress\" opened");
                var shown = app.ShowUntil("", @"CounterLabel: ""1 file\(s\) uploaded");
                Assert.Contains("CounterLabel: \"1 file(s) uploaded", shown);
                app.End();
            }

            // A second file appears, so the next run has exactly one new file to transfer.
            File.WriteAllText(Path.Combine(data, "b.txt"), "two");
            // It logs in with the kept password, backs up and quits by itself.
            var output = Scheduled();
            // The script is empty, so no window is shown and the program quits by itself.
            Assert.DoesNotContain("[window]", output);
            Assert.Contains("[app] quit", output);
            var finished = Heard("BackupFinished");
            // There is one BackupFinished report per run. The last one is marked scheduled and
            // counts only b.txt.
            Assert.Equal(2, finished.Length);
            Assert.Contains("<IsScheduled>true</IsScheduled>", finished.Last());
            Assert.Contains("<TransferredCount>1</TransferredCount>", finished.Last());
        }
    }
}
