using System;
using VALSAFEN.Client.Core.Engine.Events;
using VALSAFEN.Client.Mac.UI.Statistics;

namespace VALSAFEN.Client.Mac.UI.Progress
{
	/// <summary>
	/// One row of the progress window: a task (backup, recovery) or a file being worked on.
	/// </summary>
	public class ProgressStatusEntry
	{
		public string Operation { get; set; }
		public OperationStatus OperationStatus { get; set; }
		public string Source { get; set; }
		public string Destination { get; set; }
		public long Current { get; set; }
		public long Total { get; set; }
		public ProgressUnit ProgressUnit { get; set; }
		public Exception Exception { get; set; }
		public bool WaitingForConnection { get; set; }
		/// <summary>A finished task's figures, for the statistics window.</summary>
		public StatisticsReport StatisticsReport { get; set; }

		/// <summary>The part done, 0 to 1, as the progress column's slider shows it.</summary>
		public double Progress {
			get { return Total > 0 && Current > 0 ? (double)Current / Total : 0; }
		}
	}
}
