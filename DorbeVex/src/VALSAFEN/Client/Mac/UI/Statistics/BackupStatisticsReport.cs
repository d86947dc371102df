/*
 * Turns a finished backup's statistics into the lines the statistics window lists: start time,
 * duration, uploaded, unchanged, skipped, failed and removed counts, then the humanized error when
 * there is one, then each failed file with its message.
 */
using System;
using System.Collections.Generic;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.SharedEverywhere;

namespace VALSAFEN.Client.Mac.UI.Statistics
{
	/// <summary>A finished task's figures, one line each, as the statistics window lists them.</summary>
	public abstract class StatisticsReport
	{
		public List<string> Lines { get; } = new List<string> ();

		public bool HasFails { get; protected set; }
	}

	public class BackupStatisticsReport : StatisticsReport
	{
		public static BackupStatisticsReport Create (IBackupStatistics statistics)
		{
			// The report is marked failed even when the run itself succeeded but files did, e.g.
			// IsFailed false with TotalFailedCount 2 gives true.
			var r = new BackupStatisticsReport { HasFails = statistics.IsFailed || statistics.TotalFailedCount > 0 };
			// The start is kept in UTC and shown in the computer's local time.
			r.Lines.Add (string.Format (Resources.StatisticsReport_Started, statistics.StartTimeUtc.ToLocalTime ()));
			r.Lines.Add (string.Format (Resources.StatisticsReport_Duration, statistics.Duration.ToString (@"hh\:mm\:ss")));
			r.Lines.Add (string.Format (Resources.FileSelectionViewController_Uploaded_file_size, statistics.TotalTransferedCount, statistics.TotalTransferedUncompressedSize.ToSizeString ()));
			r.Lines.Add (string.Format (Resources.FileSelectionViewController_Files_unchanged, statistics.TotalUnchangedCount));
			r.Lines.Add (string.Format (Resources.FileSelectionViewController_PrintStatistics_Skipped_item, statistics.TotalSkippedCount));
			r.Lines.Add (string.Format (Resources.FileSelectionViewController_PrintStatistics_Failed_item_1, statistics.TotalFailedCount));
			r.Lines.Add (string.Format (Resources.StatisticsReport_Removed, statistics.TotalRemovedCount));
			if (statistics.Error != null)
				r.Lines.Add (string.Format (Resources.StatisticsReport_Error, DorbeVex.Client.Mac.ExceptionHumanizer.Instance.Humanize (statistics.Error)));
			// A failed file with no error shows as its path followed by ": " and nothing more.
			foreach (var failed in statistics.FilesFailed)
				r.Lines.Add (failed.Path + ": " + failed.Error?.Message);
			return r;
		}
	}
}
