using System;
using Operations.Logger;

namespace Operations.Settings
{
    /// <summary>
    /// Settings shared by all operations: where their lines go and how each kind of line looks.
    /// </summary>
    public class OperationsSettings
    {
        public OperationsSettings()
        {
            AllowCollectStatistics = true;
        }

        /// <summary>
        /// When set, operations register in <see cref="Operation.Statistics"/> and count their
        /// runs, times, items and errors.
        /// </summary>
        public bool AllowCollectStatistics { get; set; }

        /// <summary>
        /// When set, report lines go to the console instead of the debugger.
        /// </summary>
        public bool AllowReportToConsole { get; set; }

        public ILog GetLog<T>()
        {
            return Logger.Logger.Default.GetLog<T>();
        }

        public void ReportToConsole(string line)
        {
            Console.WriteLine(line);
        }

        /// <summary>The opening line of an operation that also writes a finish line.</summary>
        public string Start(string message)
        {
            return ">>> " + message;
        }

        /// <summary>The closing line of an operation whose start line was written.</summary>
        public string Finish(string message)
        {
            return "<<< " + message;
        }

        /// <summary>The only line of an operation that writes either its start or its finish.</summary>
        public string OneRow(string message)
        {
            return "=== " + message;
        }

        /// <summary>A line written while the operation runs.</summary>
        public string Publish(string message)
        {
            return "--- " + message;
        }
    }
}
