/*
 * Makes or applies binary deltas by running the external xdelta3 program; both methods go through
 * one runner that waits for the process and throws VALSAFENException with its error output on a
 * nonzero exit code.
 */
using System.Diagnostics;
using VALSAFEN.Client.Core.Exceptions;

namespace VALSAFEN.Client.Core.Recovery
{
    public interface IXDelta
    {
        void ApplyDelta(string basePath, string deltaPath, string destPath);

        void MakeDelta(string basePath, string updPath, string destPath);
    }

    /// <summary>Binary deltas (VCDIFF) made and applied by the xdelta3 tool.</summary>
    public static class XDelta
    {
        public static void ApplyDelta(string basePath, string deltaPath, string destPath)
        {
            Run("-d", basePath, deltaPath, destPath);
        }

        public static void MakeDelta(string basePath, string updPath, string destPath)
        {
            Run("-e", basePath, updPath, destPath);
        }

        private static void Run(string mode, string source, string input, string output)
        {
            // -f lets an existing output be overwritten and -s names the base file; each path is
            // wrapped in double quotes so spaces keep it one argument.
            var info = new ProcessStartInfo("xdelta3", string.Format("{0} -f -s \"{1}\" \"{2}\" \"{3}\"", mode, source, input, output))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                // Standard error is read to its end before waiting, so the tool cannot stall on a
                // full pipe while this side waits for it to exit.
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new VALSAFENException("xdelta3 failed: " + error.Trim());
            }
        }
    }
}
