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
    /// The program as a user starts it: DorbeVex.exe under Mono on the host stand-in, HOME in a scratch
    /// folder, every server argument pointed at the service stand-in, typed actions on standard input.
    /// A program that does not end in time is killed and the test fails with what it printed.
    /// </summary>
    public sealed class ProgramRun : IDisposable
    {
        const int Seconds = 240;
        static readonly string Exe = Enumerable.Range(0, 8).Select(i => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            string.Concat(Enumerable.Repeat("../", i)), "DorbeVex/bin/Debug/DorbeVex.exe"))).First(File.Exists);

        readonly Process process;
        readonly StringBuilder output = new StringBuilder(), errors = new StringBuilder();
        int read, marks;
        bool closed;

        public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>The service stand-in on a free port with accounts "name@[:options]" (password Secret123).</summary>
        public static StandIn StartService(StandInOptions options, params string[] accounts)
        {
            options = options ?? new StandInOptions();
            options.Port = StandInOptions.FreePort();
            options.DataFolder = NewFolder();
            options.Accounts.AddRange(accounts.Select(a => a.Replace("@", "@example.com:Secret123")));
            return StandIn.Start(options, TextWriter.Null);
        }

        /// <summary>Starts the program; given actions, types them and closes the input, else leaves it open.</summary>
        public ProgramRun(string url, string home, string actions = null, params string[] args)
        {
            var info = new ProcessStartInfo("mono", $"\"{Exe}\" --infiniscaleServer {url} --backupServer {url} --uploadServer {url} --centralMngmtServer {url} --emailServer {url} {string.Join(" ", args)}")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, StandardOutputEncoding = Encoding.UTF8,
            };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.Append(e.Data).Append('\n'); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            if (actions != null)
                End(actions, false);
        }

        /// <summary>Runs the program with the actions to its end; returns what it printed.</summary>
        public static string Run(string url, string home, string actions, params string[] args)
        {
            using (var run = new ProgramRun(url, home, actions, args))
                return run.End();
        }

        public string Output { get { lock (output) return output.ToString(); } }

        /// <summary>What the program printed on standard error, the host's warnings among it.</summary>
        public string Errors { get { lock (errors) return errors.ToString(); } }

        public void Type(string actions)
        {
            process.StandardInput.Write(actions);
            process.StandardInput.Flush();
        }

        /// <summary>
        /// Types the actions and waits until the host has run them and then either a wait (no text given) or the
        /// program has printed the text; returns what it printed since the last call.
        /// </summary>
        public string Do(string actions, string until = null)
        {
            var mark = "mark" + ++marks;
            Type(actions + (until == null ? "wait\n" : "") + mark + "\n");
            var deadline = DateTime.UtcNow.AddSeconds(Seconds);
            string text;
            while (!((text = Output.Substring(read)).Contains("(unknown action " + mark + ";") && text.Contains(until ?? "")))
            {
                if (process.HasExited || DateTime.UtcNow > deadline)
                    Fail("no \"" + (until ?? mark) + "\" after the actions");
                Thread.Sleep(100);
            }
            read += text.Length;
            return text;
        }

        /// <summary>Shows the window (all when none is named) until it shows a match of the pattern; returns all it printed meanwhile.</summary>
        public string ShowUntil(string window, string pattern)
        {
            var text = "";
            for (var i = 0; i < 300 && !Regex.IsMatch(text, pattern); i++)
                text += Do("wait 0.2\nshow " + window + "\n", "> show");
            return text;
        }

        /// <summary>Types the last actions, closes the input and waits for the program to end; returns all it printed.</summary>
        public string End(string actions = "") => End(actions, true);

        string End(string actions, bool wait)
        {
            if (!closed && !process.HasExited)
            {
                try { Type(actions); process.StandardInput.Close(); } catch (IOException) { }
            }
            closed = true;
            if (!wait)
                return null;
            if (!process.WaitForExit(Seconds * 1000))
                Fail("the program did not end");
            process.WaitForExit();
            return Output;
        }

        void Fail(string why)
        {
            Dispose();
            string errs;
            lock (errors) errs = errors.ToString();
            Assert.Fail(why + "\n--- output:\n" + Output + "\n--- errors:\n" + (errs.Length > 4000 ? errs.Substring(errs.Length - 4000) : errs));
        }

        public void Dispose()
        {
            try { if (!process.HasExited) process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit(10000);
        }
    }
}
