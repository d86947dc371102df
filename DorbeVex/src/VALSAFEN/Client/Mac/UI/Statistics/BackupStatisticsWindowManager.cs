/*
 * Keeps at most one statistics window open: showing a report closes the window before it and loads
 * a new controller from the StatisticsWindow nib, which serves the report's lines to the table
 * through the exported Objective-C selectors.
 */
using System;
using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac.UI.Statistics
{
	/// <summary>The one statistics window (StatisticsWindow.xib), showing a finished task's report.</summary>
	public class BackupStatisticsWindowManager
	{
		public static BackupStatisticsWindowManager Instance { get; } = new BackupStatisticsWindowManager ();

		/// <summary>
		/// The controller now on screen, or null when no window is open.
		/// </summary>
		StatisticsWindowController controller;

		public void ShowBackupStatistics (StatisticsReport report)
		{
			// A null report leaves any open window as it is.
			if (report == null)
				return;
			CloseStatisticsWindow ();
			controller = new StatisticsWindowController (report);
			controller.ShowWindow (null);
		}

		public void CloseStatisticsWindow ()
		{
			controller?.Close ();
			controller = null;
		}
	}

	[Register ("StatisticsWindowController")]
	public class StatisticsWindowController : NSWindowController
	{
		readonly StatisticsReport report;

		public StatisticsWindowController (IntPtr handle) : base (handle)
		{
		}

		public StatisticsWindowController (StatisticsReport report) : base ("StatisticsWindow")
		{
			this.report = report;
		}

		/// <summary>
		/// One table row per report line, so rows run from 0 to Lines.Count - 1.
		/// </summary>
		[Export ("numberOfRowsInTableView:")]
		nint NumberOfRowsInTableView (NSTableView table)
		{
			return report.Lines.Count;
		}

		[Export ("tableView:objectValueForTableColumn:row:")]
		NSObject ObjectValueForTableView (NSTableView table, NSTableColumn col, nint row)
		{
			return new NSString (report.Lines [(int)row]);
		}
	}
}
