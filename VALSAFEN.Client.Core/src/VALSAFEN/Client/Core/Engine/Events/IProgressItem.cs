/*
 * Describes one file's transfer as a value out of a total. ProgressItem counts bytes and is driven
 * in this order: Start, then Advance for each chunk, then Complete or Fail. Every step hands the
 * item itself to the report callback. BackupStatistics adds Progress.Total only for an item that
 * is completed and neither cancelled nor failed, so only Complete adds bytes to the run.
 */
using System;
using System.Threading;

namespace VALSAFEN.Client.Core.Engine.Events
{
    public enum ProgressUnit
    {
        Size,
        File
    }

    public struct ProgressValue
    {
        /// <summary>
        /// Value is how much is done and Total is how much there is, both in the unit that
        /// ProgressUnit names.
        /// </summary>
        public ProgressValue(long value, long total)
        {
            Value = value;
            Total = total;
        }

        public long Value { get; }
        public long Total { get; }
    }

    /// <summary>One file's transfer as the progress window shows it.</summary>
    public interface IProgressItem
    {
        string OperationName { get; }
        string SourcePath { get; }
        ProgressValue Progress { get; }
        ProgressUnit ProgressUnit { get; }
        bool IsCompleted { get; }
        bool IsCancelled { get; }
        Exception Exception { get; }
    }

    /// <summary>Progress in bytes, reported to the given listener after each change.</summary>
    public class ProgressItem : IProgressItem
    {
        private readonly Action<IProgressItem> report;
        private readonly long total;
        private long value;

        public ProgressItem(string operationName, string sourcePath, long total, Action<IProgressItem> report)
        {
            OperationName = operationName;
            SourcePath = sourcePath;
            this.total = total;
            // A null report becomes a callback that does nothing, so the other methods can call
            // report without a check.
            this.report = report ?? (i => { });
        }

        public string OperationName { get; }
        public string SourcePath { get; }
        /// <summary>
        /// Value is read with Interlocked so a thread can read it while another adds to it. Total
        /// is fixed at construction.
        /// </summary>
        public ProgressValue Progress => new ProgressValue(Interlocked.Read(ref value), total);
        public ProgressUnit ProgressUnit => ProgressUnit.Size;
        public bool IsCompleted { get; private set; }
        public bool IsCancelled { get; private set; }
        public Exception Exception { get; private set; }

        public void Start() => report(this);

        public void Advance(long bytes)
        {
            // Bytes add up with no cap at total. Two calls of Advance(4096) give Value 8192.
            Interlocked.Add(ref value, bytes);
            report(this);
        }

        public void Complete()
        {
            // Complete sets Value to total whatever Advance summed, so 8000 of 8192 shows as 8192
            // of 8192.
            Interlocked.Exchange(ref value, total);
            IsCompleted = true;
            report(this);
        }

        /// <summary>Ends the item as cancelled (OperationCanceledException) or failed.</summary>
        public void Fail(Exception exception)
        {
            // A cancellation is not stored in Exception. A listener sees IsCancelled true with
            // Exception null.
            if (exception is OperationCanceledException)
                IsCancelled = true;
            else
                Exception = exception;
            IsCompleted = true;
            report(this);
        }
    }
}
