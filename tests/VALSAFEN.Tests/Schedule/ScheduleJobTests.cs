using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.Schedule
{
    /// <summary>
    /// The schedule sheet and scheduled runs as a user meets them: DorbeVex.exe under Mono on the host
    /// stand-in (HOME in a scratch folder, /bin/launchctl the stand-in that .ci/run installs) against
    /// the service stand-in.
    /// </summary>
    public class ScheduleJobTests : IDisposable
    {
        const string User = "sam@example.com";
        static readonly StandInOptions Options = new StandInOptions { Port = StandInOptions.FreePort(), DataFolder = NewFolder(), Accounts = { User + ":Secret123" } };
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => StandIn.Start(Options, TextWriter.Null));
        const string Login = "set LoginNameCombo " + User + "\nset PasswordTextField Secret123\ncheck AutoLogonBtn\nclick btnSubmit\nwait\n";

        readonly string home = NewFolder();
        string Plist => Path.Combine(home, "Library", "LaunchAgents", "com.dorbevex.backup.scheduledBackup.plist");

        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sched-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            try { Directory.Delete(home, true); } catch (IOException) { }
        }

        sealed class Program : IDisposable
        {
            readonly Process process;

            public Program(string home, params string[] args)
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "004_DorbeVex", "bin", "Debug", "DorbeVex.exe")))
                    dir = dir.Parent;
                var url = Service.Value.BaseUrl;
                var info = new ProcessStartInfo("mono", string.Format("\"{0}\" --infiniscaleServer {1} --backupServer {1} --uploadServer {1} --centralMngmtServer {1} --emailServer {1} {2}",
                    Path.Combine(dir.FullName, "004_DorbeVex", "bin", "Debug", "DorbeVex.exe"), url, string.Join(" ", args)))
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
                info.EnvironmentVariables["HOME"] = home;
                process = Process.Start(info);
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
            }

            /// <summary>Types the actions, then reads what the program prints up to the line holding text.</summary>
            public string Do(string actions, string text)
            {
                process.StandardInput.Write(actions);
                process.StandardInput.Flush();
                var seen = new StringBuilder();
                for (var line = Line(); line != null; line = Line())
                    if (seen.AppendLine(line).Length > 0 && line.Contains(text))
                        break;
                Assert.Contains(text, seen.ToString());
                return seen.ToString();
            }

            string Line()
            {
                var line = process.StandardOutput.ReadLineAsync();
                Assert.True(line.Wait(90000), "the program printed nothing for 90 s");
                return line.Result;
            }

            /// <summary>What is left to print until the program quits (by itself, or at the end of input when close).</summary>
            public string Rest(bool close)
            {
                if (close)
                    process.StandardInput.Close();
                var rest = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(90000), "the program did not end");
                return rest;
            }

            public void Dispose()
            {
                if (!process.HasExited)
                    process.Kill();
                process.Dispose();
            }
        }

        string[] Monitoring(string kind) => Directory.GetFiles(Path.Combine(Options.DataFolder, "accounts", User, "monitoring")).OrderBy(f => f)
            .Select(File.ReadAllText).Where(x => x.Contains("<Kind>" + kind + "</Kind>")).ToArray();

        [Fact]
        public void TheSheetWritesReadsAndRemovesTheLaunchdJob()
        {
            using (var app = new Program(home))
            {
                app.Do(Login + "click \"Schedule...\"\npick ScheduleTypePopup \"Every day\"\ndate EveryDayTime 09:30\nclick OK\n", "\"Schedule\" hidden");
                Assert.Contains("<key>StartCalendarInterval</key>\n\t<dict>\n\t\t<key>Minute</key>\n\t\t<integer>30</integer>\n\t\t<key>Hour</key>\n\t\t<integer>9</integer>", File.ReadAllText(Plist));
                Assert.Contains("label WhenScheduledLabel: \"Daily at 09:30\"", app.Do("show\n", "RunBackupBtn"));
                Assert.Contains("date picker EveryDayTime: 09:30", app.Do("click \"Schedule...\"\nshow Schedule\n", "OK"));

                app.Do("pick ScheduleTypePopup \"Day of week\"\ncheck WeeklyMonday\ncheck WeeklyThursday\ndate WeeklyTimePicker 22:05\nclick OK\n", "\"Schedule\" hidden");
                var weekly = File.ReadAllText(Plist);
                Assert.Contains("<key>Weekday</key>\n\t\t\t<integer>1</integer>\n\t\t</dict>\n\t\t<dict>", weekly);
                Assert.Contains("<key>Weekday</key>\n\t\t\t<integer>4</integer>\n\t\t</dict>\n\t</array>", weekly);
                var sheet = app.Do("click \"Schedule...\"\nshow Schedule\n", "OK");
                Assert.Contains("WeeklyMonday \"Monday\": on", sheet);
                Assert.Contains("WeeklyThursday \"Thursday\": on", sheet);
                Assert.Contains("WeeklyTimePicker: 22:05", sheet);

                app.Do("pick ScheduleTypePopup \"Repeat interval\"\nset RepeatIntervalValue 2\npick RepeatIntervalPopup hours\nclick OK\n", "\"Schedule\" hidden");
                Assert.Contains("<key>StartInterval</key>\n\t<integer>7200</integer>", File.ReadAllText(Plist));
                // Cancel keeps the saved job; the sheet shows it again.
                app.Do("click \"Schedule...\"\npick ScheduleTypePopup Off\nclick Cancel\n", "\"Schedule\" hidden");
                Assert.Contains("<integer>7200</integer>", File.ReadAllText(Plist));
                Assert.Contains("label WhenScheduledLabel: \"Every 2 hours\"", app.Do("show\n", "RunBackupBtn"));
                Assert.Contains("popup RepeatIntervalPopup: \"hours\"", app.Do("click \"Schedule...\"\nshow Schedule\n", "OK"));

                app.Do("pick ScheduleTypePopup Off\nclick OK\n", "\"Schedule\" hidden");
                Assert.False(File.Exists(Plist));
                Assert.DoesNotContain("WhenScheduledLabel", app.Do("show\n", "RunBackupBtn"));
                Assert.Equal("", File.ReadAllText(Path.Combine(home, "Library", "launchctl.loaded")));
                app.Do("wait 2\n", "wait 2");
                app.Rest(true);
            }
            // Monitoring heard each change, the last one turning the schedule off.
            var heard = Monitoring("BackupConfigured");
            Assert.Equal(4, heard.Length);
            Assert.Contains("<IsScheduled>false</IsScheduled>", heard.Last());
        }

        [Fact]
        public void AScheduledStartBacksUpInTheRunningProgramOrLogsInBacksUpAndQuits()
        {
            var data = Directory.CreateDirectory(Path.Combine(home, "data")).FullName;
            File.WriteAllText(Path.Combine(data, "a.txt"), "one");
            using (var app = new Program(home))
            {
                app.Do(Login + "pick AddRemoveSegmentedControl +\nopen " + data + "\nwait\nshow\n", "RunBackupBtn");
                // launchd starts a second instance, which hands the run to the running one.
                using (var second = new Program(home, "--scheduled", "--userName", User))
                    Assert.Equal("", second.Rest(true));
                Assert.Contains("[window] \"Progress\" opened", app.Do("", "Progress"));
                var shown = "";
                for (int i = 0; i < 60 && !shown.Contains("CounterLabel: \"1 file(s) uploaded"); i++)
                    shown = app.Do("show\nwait 1\n", "> wait 1");
                Assert.Contains("CounterLabel: \"1 file(s) uploaded", shown);
                app.Rest(true);
            }

            File.WriteAllText(Path.Combine(data, "b.txt"), "two");
            using (var scheduled = new Program(home, "--scheduled", "--userName", User))
            {
                // Nothing is typed: it logs in with the kept password, backs up and quits by itself.
                var output = scheduled.Rest(false);
                Assert.DoesNotContain("[window]", output);
                Assert.Contains("[app] quit", output);
            }
            var finished = Monitoring("BackupFinished");
            Assert.Equal(2, finished.Length);
            Assert.Contains("<IsScheduled>true</IsScheduled>", finished.Last());
            Assert.Contains("<TransferredCount>1</TransferredCount>", finished.Last());
        }
    }
}
