// Stand-in for the online backup service: its log (what the service "sends" by e-mail or SMS, such as
// an MFA security code, is written here so that a user or a test can read it).
using System;
using System.IO;

namespace ServiceStandIn.Hosting
{
    public sealed class StandInLog
    {
        private readonly TextWriter _writer;
        private readonly object _sync = new object();

        public StandInLog(TextWriter writer)
        {
            _writer = writer ?? Console.Out;
        }

        /// <summary>Raised for every line written, after it is written (tests read sent codes from it).</summary>
        public event Action<string> LineWritten;

        /// <summary>The messages of an exception and its inner ones, for the log.</summary>
        public static string Describe(Exception ex)
        {
            var text = ex.Message;
            for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
                text += " -> " + inner.GetType().Name + ": " + inner.Message;
            return text;
        }

        public void Info(string format, params object[] args)
        {
            var text = args == null || args.Length == 0 ? format : string.Format(format, args);
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, text);
            lock (_sync)
            {
                _writer.WriteLine(line);
                _writer.Flush();
            }
            LineWritten?.Invoke(text);
        }
    }
}
