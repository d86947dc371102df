/*
 * Accumulates the totals for one operation name. Each Increment adds a finished run's elapsed time
 * and item count and may raise the maximum. Each Error counts one more occurrence of its message
 * text. All changes, ErrorsCount and the text of ToString go through the one _sync lock, so runs
 * on several threads can report into the same shared item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Operations.Statistics
{
    /// <summary>
    /// Totals of all finished operations of one name: runs, time, items and errors by text.
    /// </summary>
    public class StatisticsItem
    {
        private readonly object _sync = new object();
        private readonly Dictionary<string, long> _errors = new Dictionary<string, long>();

        public StatisticsItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public long Count { get; private set; }
        public long ItemsCount { get; private set; }
        public TimeSpan TotalTime { get; private set; }
        public TimeSpan MaxTime { get; private set; }

        public long ErrorsCount
        {
            // ErrorsCount is not stored but summed from the per-text counters, so two "timeout"
            // errors and one "denied" give 3.
            get { lock (_sync) return _errors.Values.Sum(); }
        }

        public void Increment(TimeSpan elapsed, long itemsCount)
        {
            lock (_sync)
            {
                Count++;
                ItemsCount += itemsCount;
                TotalTime += elapsed;
                // MaxTime starts at zero and only grows: runs of 0.9 s and then 0.6 s leave it at
                // 0.9 s.
                if (elapsed > MaxTime)
                    MaxTime = elapsed;
            }
        }

        public void Error(string message)
        {
            // A null message is counted under the empty text, because dictionary keys cannot be
            // null.
            var key = message ?? string.Empty;
            lock (_sync)
            {
                long count;
                // For a new text TryGetValue leaves count at 0, so its first occurrence stores 1.
                _errors.TryGetValue(key, out count);
                _errors[key] = count + 1;
            }
        }

        /// <summary>
        /// For example "Upload: count=3 items=12 total=00:00:01.5000000 max=00:00:00.9000000
        /// errors=1", followed by one line per distinct error text.
        /// </summary>
        public override string ToString()
        {
            lock (_sync)
            {
                // The summary line and the error lines are built under the same lock, so the error
                // total matches the lines that follow it.
                var text = string.Format("{0}: count={1} items={2} total={3} max={4} errors={5}",
                    Name, Count, ItemsCount, TotalTime, MaxTime, _errors.Values.Sum());
                foreach (var error in _errors)
                    text += Environment.NewLine + string.Format("    {0} x{1}", error.Key, error.Value);
                return text;
            }
        }
    }
}
