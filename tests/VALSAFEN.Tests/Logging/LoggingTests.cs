/*
 * Checks the logging that LogSetup configures once per run: the debug-mode copy of the config, the
 * file the lines land in, the nested diagnostics context, and a format string with too few
 * arguments.
 */
using System;
using System.IO;
using Xunit;

namespace VALSAFEN.Tests.Logging
{
    [Collection("Logging")]
    public class LoggingTests
    {
        [Fact]
        public void DebugModeCopiesConfigRaisedToDebugAndLogWritesToConfiguredFile()
        {
            // Reading LogSetup.WorkingFolder runs the one-time setup first, so the copied config
            // exists.
            var copy = File.ReadAllText(Path.Combine(LogSetup.WorkingFolder, "log4net.config"));
            Assert.Contains("value=\"DEBUG\"", copy);
            Assert.DoesNotContain("value=\"ERROR\"", copy);

            var marker = Guid.NewGuid().ToString("N");
            // The random marker ties the assertion to this call, since every test shares one log
            // file.
            Context.I.LogManager.GetLog<LoggingTests>().Debug("debug line {0}", marker);

            Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LogSetup.LogFile);
            Assert.Contains("/logs/", LogSetup.LogFile);
            Assert.Contains("DEBUG VALSAFEN.Tests.Logging.LoggingTests - debug line " + marker, File.ReadAllText(LogSetup.LogFile));
        }

        [Fact]
        public void ErrorEntryCarriesAttachedContextAndBadFormatIsLoggedRaw()
        {
            var marker = Guid.NewGuid().ToString("N");
            var state = "signed-in " + marker;
            // Attach takes a function. The entry shows "changed", so the context is read when the
            // error is written, not when it is attached.
            Context.I.LogManager.NDC.Attach(() => state);
            state = "changed " + marker;

            // Two placeholders get one argument. Instead of throwing, the message is logged raw
            // along with its format and args.
            Context.I.LogManager.GetLog("Sqlite").Error("broken {0} {1}", marker);

            var text = File.ReadAllText(LogSetup.LogFile);
            Assert.Contains("****** NESTED DIAGNOSTICS CONTEXT ******" + Environment.NewLine + "changed " + marker, text);
            Assert.Contains("ERROR Sqlite - BAD STRING FORMAT! format=[broken {0} {1}]; args=[" + marker + "]", text);
        }
    }
}
