using System;
using System.Collections.Generic;
using System.Linq;
using Operations.Logger;

namespace Operations.Statistics
{
    /// <summary>
    /// Collects one statistics item per operation name.
    /// </summary>
    public class OperationStatistics
    {
        private readonly Dictionary<string, StatisticsItem> _items = new Dictionary<string, StatisticsItem>();

        /// <summary>
        /// Returns the item for the name, or for the operation's own name when none is given;
        /// operations of one name share one item.
        /// </summary>
        public StatisticsItem RegisterInStatistics(Operation operation, string name)
        {
            var key = name ?? operation.GetOperationName() ?? string.Empty;
            lock (_items)
            {
                StatisticsItem item;
                if (!_items.TryGetValue(key, out item))
                    _items[key] = item = new StatisticsItem(key);
                return item;
            }
        }

        /// <summary>
        /// Writes every item, the slowest in total first, to the shared log and the report output.
        /// </summary>
        public void Report()
        {
            StatisticsItem[] items;
            lock (_items)
                items = _items.Values.OrderByDescending(it => it.TotalTime).ToArray();
            var text = "Operations statistics:";
            foreach (var item in items)
                text += Environment.NewLine + item;
            Operation.SharedLog.Info(text.EscapeBraces());
            Operation.Report("INFO     ", text);
        }
    }
}
