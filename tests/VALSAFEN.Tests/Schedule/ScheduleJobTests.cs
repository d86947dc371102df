using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.Schedule
{
    /// <summary>
    /// The schedule sheet and scheduled runs as a user meets them: DorbeVex.exe under Mono on the host
    /// stand-in (HOME in a scratch folder; /bin/launchctl is the stand-in .ci/run installs) against the
    /// service stand-in.
    /// </summary>
    public class ScheduleJobTests : IDisposable
    {
        const string User = "sam@example.com", Hidden = "\"Schedule\" hidden", Shown = "RunBackupBtn";
        const string Login = "set LoginNameCombo " + User + "\nset PasswordTextField Secret123\ncheck AutoLogonBtn\nclick btnSubmit\nwait\n";
        static readonly StandInOptions Options = new StandInOptions { Port = StandInOptions.FreePort(), DataFolder = NewFolder(), Accounts = { User + ":Secret123" } };
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => StandIn.Start(Options, TextWriter.Null));
        readonly string home = NewFolder();

        public void Dispose() => Directory.Delete(home, true);

        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sched-" + Guid.NewGuid().ToString("N"))).FullName;

        string Plist => File.Exists(PlistPath) ? File.ReadAllText(PlistPath) : null;
        string PlistPath => Path.Combine(home, "Library", "LaunchAgents", "com.dorbevex.backup.scheduledBackup.plist");

        Process Start(params string[] args)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "004_DorbeVex/bin/Debug/DorbeVex.exe")))
                dir = dir.Parent;
            var info = new ProcessStartInfo("mono", string.Format("{0}/004_DorbeVex/bin/Debug/DorbeVex.exe --infiniscaleServer {1} --backupServer {1} --uploadServer {1} --centralMngmtServer {1} --emailServer {1} {2}",
                dir.FullName, Service.Value.BaseUrl, string.Join(" ", args))) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            info.EnvironmentVariables["HOME"] = home;
            return Process.Start(info);
        }

        /// <summary>Types the actions, then returns what the program prints up to the line holding text.</summary>
        static string Do(Process app, string actions, string text)
        {
            app.StandardInput.Write(actions);
            app.StandardInput.Flush();
            var seen = "";
            while (!seen.Contains(text)) {
                var line = app.StandardOutput.ReadLineAsync();
                Assert.True(line.Wait(90000) && line.Result != null, "no \"" + text + "\" in: " + seen);
                seen += line.Result + "\n";
            }
            return seen;
        }

        /// <summary>What it prints until it quits (at the end of input, or by itself when the input stays open).</summary>
        static string Rest(Process app, bool close)
        {
            if (close)
                app.StandardInput.Close();
            var rest = app.StandardOutput.ReadToEnd();
            Assert.True(app.WaitForExit(90000), "the program did not end");
            return rest;
        }

        string[] Heard(string kind) => Directory.GetFiles(Path.Combine(Options.DataFolder, "accounts", User, "monitoring")).OrderBy(f => f)
            .Select(File.ReadAllText).Where(x => x.Contains("<Kind>" + kind + "</Kind>")).ToArray();

        [Fact]
        public void TheSheetWritesReadsAndRemovesTheLaunchdJob()
        {
            using (var app = Start())
            {
                Do(app, Login + "click \"Schedule...\"\npick ScheduleTypePopup \"Every day\"\ndate EveryDayTime 09:30\nclick OK\n", Hidden);
                Assert.Contains("<key>StartCalendarInterval</key>\n\t<dict>\n\t\t<key>Minute</key>\n\t\t<integer>30</integer>\n\t\t<key>Hour</key>\n\t\t<integer>9</integer>", Plist);
                Assert.Contains("WhenScheduledLabel: \"Daily at 09:30\"", Do(app, "show\n", Shown));
                Assert.Contains("EveryDayTime: 09:30", Do(app, "click \"Schedule...\"\nshow Schedule\n", "OK"));

                Do(app, "pick ScheduleTypePopup \"Day of week\"\ncheck WeeklyMonday\ncheck WeeklyThursday\ndate WeeklyTimePicker 22:05\nclick OK\n", Hidden);
                Assert.Contains("<integer>1</integer>\n\t\t</dict>\n\t\t<dict>\n\t\t\t<key>Minute</key>\n\t\t\t<integer>5</integer>\n\t\t\t<key>Hour</key>\n\t\t\t<integer>22</integer>\n\t\t\t<key>Weekday</key>\n\t\t\t<integer>4</integer>\n\t\t</dict>\n\t</array>", Plist);
                var sheet = Do(app, "click \"Schedule...\"\nshow Schedule\n", "OK");
                Assert.Contains("WeeklyMonday \"Monday\": on", sheet);
                Assert.Contains("WeeklyThursday \"Thursday\": on", sheet);

                Do(app, "pick ScheduleTypePopup \"Repeat interval\"\nset RepeatIntervalValue 2\npick RepeatIntervalPopup hours\nclick OK\n", Hidden);
                Assert.Contains("<key>StartInterval</key>\n\t<integer>7200</integer>", Plist);
                Do(app, "click \"Schedule...\"\npick ScheduleTypePopup Off\nclick Cancel\n", Hidden);
                Assert.Contains("<integer>7200</integer>", Plist);
                Assert.Contains("WhenScheduledLabel: \"Every 2 hours\"", Do(app, "show\n", Shown));

                Do(app, "click \"Schedule...\"\npick ScheduleTypePopup Off\nclick OK\n", Hidden);
                Assert.Null(Plist);
                Assert.DoesNotContain("WhenScheduledLabel", Do(app, "show\n", Shown));
                Assert.Equal("", File.ReadAllText(Path.Combine(home, "Library", "launchctl.loaded")));
                Do(app, "wait 2\n", "wait 2");
                Rest(app, true);
            }
            var heard = Heard("BackupConfigured");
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
                Do(app, Login + "pick AddRemoveSegmentedControl +\nopen " + data + "\nwait\nshow\n", Shown);
                // launchd starts a second instance, which hands the run to the running one.
                using (var second = Start("--scheduled", "--userName", User))
                    Assert.Equal("", Rest(second, true));
                Do(app, "", "[window] \"Progress\" opened");
                var shown = "";
                for (int i = 0; i < 60 && !shown.Contains("CounterLabel: \"1 file(s) uploaded"); i++)
                    shown = Do(app, "show\nwait 1\n", "> wait 1");
                Assert.Contains("CounterLabel: \"1 file(s) uploaded", shown);
                Rest(app, true);
            }

            File.WriteAllText(Path.Combine(data, "b.txt"), "two");
            using (var scheduled = Start("--scheduled", "--userName", User))
            {
                // Nothing is typed: it logs in with the kept password, backs up and quits by itself.
                var output = Rest(scheduled, false);
                Assert.DoesNotContain("[window]", output);
                Assert.Contains("[app] quit", output);
            }
            var finished = Heard("BackupFinished");
            Assert.Equal(2, finished.Length);
            Assert.Contains("<IsScheduled>true</IsScheduled>", finished.Last());
            Assert.Contains("<TransferredCount>1</TransferredCount>", finished.Last());
        }
    }
}
