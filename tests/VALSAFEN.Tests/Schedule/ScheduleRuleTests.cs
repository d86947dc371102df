/*
 * Checks the schedule model and its launchd form without the UI. CalendarTrigger must refuse
 * values outside calendar ranges and empty intervals. LaunchdScheduler writes a plist into a
 * temporary folder, reads a hand-written plist back, and deletes the job; Value pulls one key's
 * value out of the written file for the asserts.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DorbeVex.ValleLin.Mac;
using VALSAFEN.Client.Core.Schedule;
using Xunit;

namespace VALSAFEN.Tests.Schedule
{
    public class ScheduleRuleTests
    {
        [Fact]
        public void Trigger_fields_outside_the_calendar_and_empty_intervals_are_refused()
        {
            // One argument sets only the minute field.
            var t = CalendarTrigger.Every(5);
            Assert.True(t.HasMinute && !t.HasHour && !t.HasDay && !t.HasMonth && !t.HasWeekday && !t.HasSeconds);
            // A minute of 60, an hour of 24, a third field of 0 and an interval of 0 are each
            // refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => CalendarTrigger.Every(60));
            Assert.Throws<ArgumentOutOfRangeException>(() => CalendarTrigger.Every(0, 24));
            Assert.Throws<ArgumentOutOfRangeException>(() => CalendarTrigger.Every(0, 1, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => CalendarTrigger.WithInterval(0));
        }

        [Fact]
        public void Launchd_plist_keeps_one_weekday_as_a_dictionary_and_merges_entries_with_7_as_Sunday()
        {
            var folder = Path.Combine(Path.GetTempPath(), "valsafen-agents-" + Guid.NewGuid().ToString("N"));
            // The plist is written into the given folder and named after the label plus
            // ".scheduledBackup.plist".
            var scheduler = new LaunchdScheduler("u@example.com", folder, false, "com.example.app", "/Applications/App.app");
            var path = Path.Combine(folder, "com.example.app.scheduledBackup.plist");
            try {
                // A single weekday (Saturday) is written as a plain dictionary with Weekday 6, not
                // as an array.
                scheduler.SetBackupJob(CalendarTrigger.Every(0, 6, -1, -1, Weekday.Saturday));
                var calendar = Value(path, "StartCalendarInterval");
                Assert.Equal("dict", calendar.Name.LocalName);
                Assert.Equal("6", calendar.Elements().SkipWhile(e => e.Value != "Weekday").ElementAt(1).Value);
                // The open flags -n, -g and -F start a new instance in the background without
                // restoring windows; the scheduled arguments follow --args.
                Assert.Equal(new[] { "/usr/bin/open", "-Fgn", "/Applications/App.app", "--args", "--scheduled", "--userName", "u@example.com" },
                    Value(path, "ProgramArguments").Elements().Select(e => e.Value));

                // launchd also takes 7 for Sunday; merged entries keep the first entry's time.
                File.WriteAllText(path, "<plist><dict><key>StartCalendarInterval</key><array><dict><key>Weekday</key><integer>7</integer><key>Hour</key><integer>1</integer></dict>"
                    + "<dict><key>Weekday</key><integer>2</integer><key>Hour</key><integer>3</integer></dict></array></dict></plist>");
                // Weekday 7 reads as Sunday and merges with Tuesday into one flags value; Hour 1
                // comes from the first entry.
                var read = scheduler.GetBackupJob();
                Assert.Equal(Weekday.Sunday | Weekday.Tuesday, read.Weekday);
                Assert.Equal(1, read.Hour);

                scheduler.DeleteBackupJob();
                Assert.False(File.Exists(path));
                // Once the file is gone, GetBackupJob gives null instead of throwing.
                Assert.Null(scheduler.GetBackupJob());
            } finally {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// DTD processing is ignored because plists carry a DOCTYPE. The method returns the element
        /// after the matching key element, and ElementAt(1) throws when the key is absent.
        /// </summary>
        static XElement Value(string plist, string key)
        {
            using (var r = XmlReader.Create(plist, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                return XDocument.Load(r).Root.Element("dict").Elements().SkipWhile(e => e.Value != key).ElementAt(1);
        }
    }
}
