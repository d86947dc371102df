/*
 * Drives the Operations library and checks what it prints to the console and writes to the shared
 * log file. Capture turns on console reporting through the static Operation.Settings and redirects
 * Console.Out to a StringWriter while the action runs, then restores both. The tests then match
 * the captured text, the parent chain of each operation and its statistics counters. The class
 * joins the Logging collection, so xUnit does not run it in parallel with the other tests that use
 * the static log setup.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using global::Operations;
using global::Operations.Logger;
using global::Operations.Settings;
using VALSAFEN.Tests.Logging;
using Xunit;

namespace VALSAFEN.Tests.Operations
{
    [Collection("Logging")]
    public class OperationTests
    {
        private static string Capture(Action action)
        {
            // Forces the one-time log setup so operation lines also reach LogSetup.LogFile.
            _ = LogSetup.WorkingFolder;
            var console = Console.Out;
            var writer = new StringWriter();
            Operation.Settings = new OperationsSettings { AllowReportToConsole = true };
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(console); Operation.Settings = null; }
            return writer.ToString();
        }

        [Fact]
        public void NestedOperationsLogStartAndFinishUnderParentAndCollectStatistics()
        {
            var name = "Upload " + Guid.NewGuid().ToString("N");
            Operation parent = null, child = null;
            var output = Capture(() =>
            {
                using (parent = new Operation("Backup"))
                {
                    // A count of 3 appears as "x3" in the start and finish lines, and as
                    // ItemsCount. The Warn level replaces INFO in the console prefix.
                    using (child = new Operation(name, 3, logLevel: LogLevel.Warn))
                        Assert.Same(child, Operation.Current);
                    Assert.Same(parent, Operation.Current);
                }
            });

            Assert.Same(parent, child.Parent);
            // A top-level operation gets AppWorkingOperation.Instance as its parent, so the first
            // chain ends at that instance's id.
            Assert.Same(AppWorkingOperation.Instance, parent.Parent);
            // The ids sit in square brackets, so the chain is escaped before it goes into a regex.
            var chain = Regex.Escape($"[{child.Id}] << [{parent.Id}]");
            Assert.Matches($@"\] INFO     : >>> Backup \[{parent.Id}\] << \[{AppWorkingOperation.Instance.Id}\]", output);
            Assert.Matches($@"\] WARN     : >>> {name} x3 {chain}\r?\n", output);
            Assert.Matches($@"\] WARN     : <<< {name} x3 {chain} \d\d\.\d\d\d", output);
            Assert.Contains($"<<< {name} x3 [{child.Id}] << [{parent.Id}]", File.ReadAllText(LogSetup.LogFile));
            // One operation with count 3 gives Count 1 and ItemsCount 3.
            Assert.Equal(1, child.StatisticsItem.Count);
            Assert.Equal(3, child.StatisticsItem.ItemsCount);
        }

        [Fact]
        public void ErrorsArePaddedAndCountedByTypeAndDelayedOperationPublishesFirst()
        {
            var name = "Scan " + Guid.NewGuid().ToString("N");
            Operation op = null;
            var output = Capture(() =>
            {
                // With start-only reporting the start line uses "===" and no "<<<" finish line is
                // printed, even with publishing delayed.
                using (op = new Operation(name, 0, ReportLogModes.Start, delayedPublish: true))
                {
                    // Braces in exception messages stay literal in the log file, as the doubled
                    // braces in the interpolated expectations show.
                    op.Error(new IOException("disk {gone}"));
                    // With a format and args the entry reads "Reading settings: bad {json}".
                    op.Error(new IOException("bad {json}"), "Reading {0}", "settings");
                    op.Fatal(new IOException("again"));
                }
            });

            var start = output.IndexOf($"INFO     : === {name} [{op.Id}]");
            Assert.True(start >= 0, output);
            // The delayed operation still prints its start line before its first error.
            Assert.True(output.IndexOf("ERROR    : --- disk ") > start, output);
            Assert.Contains($"ERROR Operations.Operation - --- disk {{gone}} [{op.Id}]", File.ReadAllText(LogSetup.LogFile));
            Assert.Contains($"ERROR Operations.Operation - --- Reading settings: bad {{json}} [{op.Id}]", File.ReadAllText(LogSetup.LogFile));
            Assert.Contains("FATAL    : --- again", output);
            Assert.DoesNotContain("<<< " + name, output);
            // Error and Fatal both count: three calls give ErrorsCount 3.
            Assert.Equal(3, op.StatisticsItem.ErrorsCount);
        }
    }
}
