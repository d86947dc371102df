/*
 * Drives a progress window with two tables: a tasks table with one row per backup session or
 * restore operation, and a details table with one row per item currently reporting progress.
 * Backups arrive through BackupSessionWillStart/DidEnd and the BackupProgress listener. Restores
 * arrive through WatchOnRecoverOperation, their events and the IOperationProgress callbacks. Most
 * of these paths change shared lists, index dictionaries and the cancellations map inside
 * BeginInvokeOnMainThread, so table work happens on the main thread. Each row is a tuple of a
 * ProgressStatusEntry and the object that reported it, and a dictionary maps that object back to
 * its row index, so a list and its dictionary must always change together. Toolbar actions cancel
 * or remove jobs through stored token sources, and connection-state messages mark watched rows as
 * waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using AppKit;
using CoreGraphics;
using Foundation;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Events;
using VALSAFEN.Client.Core.Internet;
using VALSAFEN.Client.Core.Recovery.Queue;
using VALSAFEN.Client.Mac.Native;
using VALSAFEN.Client.Mac.UI.Statistics;
using VALSAFEN.Client.Mac.Utils;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac;
using DorbeVex.Client.Mac.Misc;
using DorbeVex.ValleLin.Mac;

using Operations.Logger;
using VALSAFEN.Client.Mac.Properties;
using Caliburn.Micro;
using ILog = Operations.Logger.ILog;

namespace VALSAFEN.Client.Mac.UI.Progress
{		
	[Register ("ProgressWindowController")]
	public partial class ProgressWindowController : NSLocalizableWindowController, IOperationProgress, IHandle<ConnectionStateChangedMessage> {
		/// <summary>
		/// Shared logger; CancelSources writes swallowed cancellation exceptions to it at info
		/// level.
		/// </summary>
		private static readonly ILog log = System.Context.I.LogManager.GetLog<ProgressWindowController> ();

        /// <summary>
        /// Holds what is needed to stop one watched job: its token source and, for restores only, a
        /// sleep-prevention handle; for backups PreventSleep stays null.
        /// </summary>
        private class CancellationInfo
        {
            CancellationTokenSource source;
            IDisposable preventSleep;
            bool isRecovery;

            public CancellationInfo(CancellationTokenSource source, bool isRecovery)
            {
                this.source = source;
                this.isRecovery = isRecovery;

                // Sleep is blocked only while a restore runs; the handle is released in
                // OnOperationCompleted.
                if (IsRecovery)
                {
                    preventSleep = new PreventSleep(Resources.ProgressWindowController_Recovery_is_in_progress);
                }
            }

            public CancellationTokenSource Source
            {
                get { return source; }
            }

            public IDisposable PreventSleep
            {
                get { return preventSleep; }
            }

            public bool IsRecovery
            {
                get { return isRecovery; }
            }
        }

        /// <summary>
        /// Receives file events from the engine during a backup; only OnProgress acts, forwarding
        /// each progress item to the owner's details table.
        /// </summary>
        class BackupProgress : IFileEventListener, IFileErrorListener
		{
			private ProgressWindowController owner;
            
			public BackupProgress(ProgressWindowController owner) 
			{
				this.owner = owner;
			}
				
			void IFileEventListener.OnSkipped (string path)
			{
			}

			void IFileEventListener.OnHashCalculated (IProtectRecord record)
			{
			}

			void IFileEventListener.OnUnchanged (IProtectRecord record)
			{
			}

			void IFileEventListener.OnProtected (IProtectRecord record)
			{
			}

            void IFileEventListener.OnProgress(IProgressItem item)
            {
                // Status precedence: cancelled beats an exception, and an exception beats
                // completion, so an item that both completed and faulted shows as Failed.
                var status = OperationStatus.InProgress;

                if (item.IsCancelled)
                    status = OperationStatus.Cancelled;
                else if (item.Exception != null)
                    status = OperationStatus.Failed;
                else if (item.IsCompleted)
                    status = OperationStatus.Done;

                // The item itself is the details-row key, so repeated reports for one item update
                // one row; its source path fills both the source and destination slots.
                owner.HandleOnProgress(
                    item,
                    item.OperationName, 
                    item.SourcePath,
                    item.SourcePath,
                    item.Progress.Value,
                    item.Progress.Total,
                    item.ProgressUnit,
                    status,
                    item.Exception
                );
            }

            void IFileErrorListener.OnFailed(string path, Exception exception)
			{
			}
		}

		/// <summary>
		/// Created in Initialize and handed out through BackupListener for the backup engine to
		/// report into.
		/// </summary>
		IFileEventListener backupListener;

		/// <summary>
		/// Guards detailEntries against reads by the row lookups while progress updates add or
		/// remove rows.
		/// </summary>
		private object detailEntrySync = new object();
		/// <summary>
		/// detailEntries[i] is shown in details row i, and progressSourceToDetailsIndexMapping
		/// gives i for a reporting object, so both are rebuilt together whenever rows are removed.
		/// </summary>
		List<Tuple<ProgressStatusEntry, object>> detailEntries = new List<Tuple<ProgressStatusEntry, object>>();
		Dictionary<object, int> progressSourceToDetailsIndexMapping = new Dictionary<object, int>();

		/// <summary>
		/// Tasks-table rows, one per backup session or restore operation, with the same
		/// list-plus-index-map pairing as the details rows.
		/// </summary>
		List<Tuple<ProgressStatusEntry, object>> watchedEntries = new List<Tuple<ProgressStatusEntry, object>>();
		Dictionary<object, int> progressSourceToWatchedIndexMapping = new Dictionary<object, int>();

        /// <summary>
        /// Token sources keyed by session or operation; an entry lives from registration until the
        /// session ends or the operation completes.
        /// </summary>
        Dictionary<object, CancellationInfo> cancellations = new Dictionary<object, CancellationInfo>();
        /// <summary>
        /// Exceptions recorded by AbortAllTasks; when the job finishes, its row becomes Failed with
        /// this exception instead of Cancelled, and the key is removed.
        /// </summary>
        Dictionary<object, Exception> abortedSources = new Dictionary<object, Exception>();
		/// <summary>
		/// Latest message per server address; older messages for the same server are replaced.
		/// </summary>
		Dictionary<string, ConnectionStateChangedMessage> connectionStates = new Dictionary<string, ConnectionStateChangedMessage>();

        /// <summary>
        /// Built on the first read of DefaultProgressWindowController; Lazy's default mode is
        /// thread-safe, so one instance is created.
        /// </summary>
        static Lazy<ProgressWindowController> defaultInstance = new Lazy<ProgressWindowController>(() => new ProgressWindowController());
        public static ProgressWindowController DefaultProgressWindowController
        {
            get
            {
                return defaultInstance.Value;
            }
        }

        #region const strings
        /// <summary>
        /// Icons placed in front of status text by AddIconToText.
        /// </summary>
        const string ExclamationIconString = "⚠";
        const string OkIconString = "✅";
        const string StopIconString = "⛔";
        const string CrossIconString = "❌";
        #endregion
        public ProgressWindowController (IntPtr handle) : base(handle)
		{
			Initialize ();
		}

		/// <summary>
		/// Used when the controller is created from a nib archive.
		/// </summary>
		[Export ("initWithCoder:")]
		public ProgressWindowController (NSCoder coder) : base(coder)
		{
			Initialize ();
		}

		/// <summary>
		/// Loads the ProgressWindow nib by name.
		/// </summary>
		public ProgressWindowController () : base ("ProgressWindow")
		{
			Initialize ();
		}

		/// <summary>
		/// Every constructor ends here, so the listener exists and the aggregator subscription is
		/// made however the controller is created.
		/// </summary>
		void Initialize ()
		{
            backupListener = new BackupProgress(this);
			Context.I.LogManager.EventAggregator.Subscribe (this);
		}
			
		[Export("windowWillClose:")]
		void WindowWillClose(NSNotification note) 
		{
			var window = note.Object;

			if (window == this.Window) 
			{
			}
		}

		/// <summary>
		/// Typed view of the base window; the cast throws if the loaded window is not a
		/// ProgressWindow.
		/// </summary>
		public new ProgressWindow Window { 
			get { 
				return (ProgressWindow)base.Window; 
			} 
		}

        public IFileEventListener BackupListener
        {
            get { return backupListener; }
        }

		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();

			Window.SetExcludedFromWindowsMenu (true);
            
            // The details table's Progress column is drawn by a custom slider cell with a tiny
            // knob and input disabled, so it acts as a read-only bar; WillDisplayCell sets its
            // InfoString per row.
            var cell = new SliderCell();

            cell.KnobImage = new NSImage(new CGSize(2,2));

            // Gray levels for the filled, outline and empty parts of the bar.
            cell.FillColor = NSColor.FromCalibratedWhite (67f / 255, 1);
			cell.StrokeColor = NSColor.FromCalibratedWhite (87f / 255, 1);
			cell.EmptyColor = NSColor.FromCalibratedWhite (232f / 255, 1);
			cell.TopBarInset = 4;
			cell.BottomBarInset = 16;
            cell.KnobSize = new CGSize(2, 2);
            cell.Font = NSFont.SystemFontOfSize(11);
            cell.Enabled = false;

            detailsTableView.FindTableColumn (new NSString ("Progress")).DataCell = cell;

			// Entries may have been added before the window loaded while the outlets were null, so
			// both tables are reloaded here.
			detailsTableView.ReloadData ();
			tasksTableView.ReloadData ();

            // Brings toolbar button states in line with the rows just loaded.
            UpdateButtons ();
		}

        /// <summary>
        /// Callable from any thread; the work runs on the main thread.
        /// </summary>
        public void AbortAllTasks(Exception ex)
        {
            BeginInvokeOnMainThread(() =>
            {
                var sources = new List<CancellationTokenSource>();
                // Only jobs not already cancelled are recorded, so a job the user cancelled
                // earlier still ends as Cancelled rather than Failed with this exception.
                foreach (var entry in cancellations)
                {
                    if (!entry.Value.Source.IsCancellationRequested)
                    {
                        abortedSources[entry.Key] = ex;
                        sources.Add(entry.Value.Source);
                    }
                }

                CancelSources(sources);
            });
        }

        /// <summary>
        /// Runs on the main thread because it touches watchedEntries and the tasks table.
        /// </summary>
        public void Handle(ConnectionStateChangedMessage message)
        {
            BeginInvokeOnMainThread(() =>
            {
                connectionStates[message.ServerAddress] = message;

                // True when any known server is not connected, so one offline server marks every
                // watched job as waiting.
                var waitingForConnection = connectionStates.Any(item => item.Value.ConnectionState != ConnectionStates.Connected);

                // Records whether any row flag flipped, so the table reloads only on a real
                // change.
                var changed = false;
                foreach (var item in watchedEntries)
                {
                    if (item.Item1.WaitingForConnection != waitingForConnection)
                    {
                        item.Item1.WaitingForConnection = waitingForConnection;
                        changed = true;
                    }
                }

                if (changed && tasksTableView != null)
                {
                    tasksTableView.ReloadData();
                }
            });
        }

        /// <summary>
        /// Async form of the aggregator handler; it queues the same main-thread work as Handle and
        /// completes at once.
        /// </summary>
        Task IHandle<ConnectionStateChangedMessage>.HandleAsync(ConnectionStateChangedMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same as RemoveAllProgressEntries, including cancelling every running job.
        /// </summary>
        public void ResetProgressWindow()
        {
            RemoveAllProgressEntries();
        }

        /// <summary>
        /// Registers a restore: stores its token source as a recovery entry, which starts sleep
        /// prevention, routes its progress callbacks here and subscribes to its executing and
        /// completed events.
        /// </summary>
        public void WatchOnRecoverOperation(BaseRecoverOperation op, CancellationTokenSource cancelSrc)
        {
            cancellations[op] = new CancellationInfo(cancelSrc, true);
            op.OperationProgress = this;
            op.OperationExecuting += OnRecoverOperationExecuting;
            op.OperationCompleted += OnOperationCompleted;
            OnRecoverOperationExecuting(op, op.IsExecuting()); // handle the case that the operation is already executing
        }

        /// <summary>
        /// Cancels restore jobs only; backup sessions keep running.
        /// </summary>
        public void CancelAllRecoverOperations()
        {
            CancelSources(
                from info in cancellations.Values where info.IsRecovery select info.Source
                );
        }

        /// <summary>
        /// Closes any open statistics window and empties the details table, then adds a tasks row
        /// unless this session already has one.
        /// </summary>
        public void BackupSessionWillStart(object session, CancellationTokenSource cancellationSrc)
        {
            BackupStatisticsWindowManager.Instance.CloseStatisticsWindow();

            cancellations[session] = new CancellationInfo(cancellationSrc, false);


            int row = -1;
            RemoveAllDetailEntries();
            if (!progressSourceToWatchedIndexMapping.TryGetValue(session, out row))
            {
                var entry = new ProgressStatusEntry()
                {
                    Operation = Resources.ProgressWindowController_backup_Operation,
                    OperationStatus = OperationStatus.InProgress,
                    Source = Resources.ProgressWindowController_computer,
                    Destination = Resources.ProgressWindowController_cloud
                };

                // The row goes at the end, so its index is the count before Add, and the map is
                // set from that same value.
                row = watchedEntries.Count;
                progressSourceToWatchedIndexMapping[session] = row;
                watchedEntries.Add(Tuple.Create(entry, session));

                if (tasksTableView != null)
                {
                    tasksTableView.ReloadData();
                    tasksTableView.ScrollRowToVisible(row);
                }
            }
        }

        public void BackupSessionDidEnd(object session, bool cancelled, IBackupStatistics statistics)
        {
            // Removing the token source first means a later cancel action no longer finds this
            // session.
            cancellations.Remove(session);

            int row = -1;
			if (!progressSourceToWatchedIndexMapping.TryGetValue(session, out row)) 
			{
				return;
			}

			var entry = watchedEntries[row].Item1;

            if (statistics != null)
            {
                entry.StatisticsReport = BackupStatisticsReport.Create(statistics);
            }
            
            // Precedence: an abort from AbortAllTasks, then user cancellation, then an error in
            // the statistics, else Done. Example: a session aborted by AbortAllTasks that also
            // reports cancelled ends Failed with the abort exception.
            if (abortedSources.ContainsKey(session))
            {
                entry.OperationStatus = OperationStatus.Failed;
                entry.Exception = abortedSources[session];
                abortedSources.Remove(session);
            }
            else if (cancelled)
            {
                entry.OperationStatus = OperationStatus.Cancelled;
            }
            else if (statistics != null && statistics.Error != null)
            {
                entry.OperationStatus = OperationStatus.Failed;
                entry.Exception = statistics.Error;
            }
            else
            {
                entry.OperationStatus = OperationStatus.Done;
            }

            if (tasksTableView != null)
            {
                // Redraws only this row, across all columns.
                tasksTableView.ReloadData(new NSIndexSet(row), ColumnsIndexSet(tasksTableView));
            }

            // The details rows of the finished session are dropped.
            RemoveAllDetailEntries();
        }

        /// <summary>
        /// Cancels every known job, then clears both tables; the cancellations map is left as is,
        /// so each job's end handler still finds and removes its token source.
        /// </summary>
        public void RemoveAllProgressEntries()
		{
            CancelSources(
                from info in cancellations.Values select info.Source
                );

            watchedEntries.Clear();

			lock (detailEntrySync) 
			{
				detailEntries.Clear ();
			}

			progressSourceToWatchedIndexMapping.Clear ();
			progressSourceToDetailsIndexMapping.Clear ();

			if (tasksTableView != null) 
			{
				tasksTableView.ReloadData ();
			}
			if (detailsTableView != null) 
			{
				detailsTableView.ReloadData ();
			}
		}

        public void RemoveAllDetailEntries()
		{
			lock (detailEntrySync) 
			{
				detailEntries.Clear ();
			}

			progressSourceToDetailsIndexMapping.Clear ();

			if (detailsTableView != null) 
			{
				detailsTableView.ReloadData ();
			}
		}

		#region Actions

        [Action("cancelAction:")]
        void cancelAction(NSObject sender)
		{
			// The returned flag only matters to removeAction.
			CancelSelectedTasks ();
		}

        [Action("removeAction:")]
        void removeAction(NSObject sender)
		{
            // Stops when the user declines the cancel prompt; if nothing needed cancelling or the
            // user agreed, the selected rows are removed.
            if (!CancelSelectedTasks())
            {
                return;
            }

			var selectedRows = tasksTableView.SelectedRows;
			if (selectedRows.Count == 0) 
			{
				return;
			}

            // NSIndexSet enumerates in ascending order, which the index arithmetic in RemoveRows
            // relies on.
            RemoveRows(watchedEntries, progressSourceToWatchedIndexMapping, selectedRows.Select(it => (uint)it).ToList());

			tasksTableView.ReloadData ();
		}

        [Action("removeAllAction:")]
        void removeAllAction(NSObject sender)
		{
			// Buttons are added No then Yes, so First means the user chose No and nothing is
			// removed.
			using (var alert = new NSAlert()) 
			{
				alert.MessageText = Resources.ProgressWindowController_removeAllAction_Are_you_sure_you_want_to_cancel_all_tasks_and_remove_all_history_entries;
                alert.AddButton(Resources.ProgressWindowController_no);
                alert.AddButton(Resources.ProgressWindowController_yes);
				if ((NSAlertButtonReturn)alert.RunModal () == NSAlertButtonReturn.First) 
				{
					return;
				}
			}

			RemoveAllProgressEntries ();
		}

		[Action("tableRowClicked:")]
		void tableRowClicked(NSObject sender)
		{
			// Both tables share this action; HandleTableRowClicked ignores the details table, so
			// only tasks-table clicks have an effect.
			if (sender == detailsTableView) 
			{
				HandleTableRowClicked (detailsTableView);
			}

			if (sender == tasksTableView) 
			{
				HandleTableRowClicked (tasksTableView);
			}
		}

		#endregion

		/// <summary>
		/// Collects token sources for the selected tasks rows; rows whose job has already ended
		/// have no cancellations entry and are skipped.
		/// </summary>
		List<CancellationTokenSource> GetSelectedCancellationTokenSources()
		{
			var sourcesToCancel = new List<CancellationTokenSource> ();

			foreach (nuint rawIdx in tasksTableView.SelectedRows) 
			{
				var idx = (int)rawIdx;

                var tuple = EntryAtRow (tasksTableView, idx);
                CancellationInfo info;
                if (cancellations.TryGetValue(tuple.Item2, out info))
                {
                    sourcesToCancel.Add(info.Source);
                }

			}

			return sourcesToCancel;
		}

		/// <summary>
		/// Returns true when there is nothing to cancel or the user confirmed and the sources were
		/// cancelled; false only when the user chose No.
		/// </summary>
		bool CancelSelectedTasks()
		{
			var sourcesToCancel = GetSelectedCancellationTokenSources ();

			if (sourcesToCancel.Count == 0) 
			{
				return true;
			}

			using (var alert = new NSAlert()) 
			{
				alert.MessageText = Resources.ProgressWindowController_CancelSelectedTasks_Are_you_sure_you_want_to_cancel_the_selected_tasks;
                alert.AddButton(Resources.ProgressWindowController_no);
                alert.AddButton(Resources.ProgressWindowController_yes);

				if ((NSAlertButtonReturn)alert.RunModal () == NSAlertButtonReturn.First) 
				{
					return false;
				}
			}

            CancelSources(sourcesToCancel);
			return true;
		}

        /// <summary>
        /// Cancel throws ObjectDisposedException for a source already disposed, and
        /// AggregateException when callbacks registered on its token throw; both are logged and the
        /// loop moves on to the next source.
        /// </summary>
        void CancelSources(IEnumerable<CancellationTokenSource> sources)
        {
            foreach (var cancellationSrc in sources)
            {
                try
                {
                    cancellationSrc.Cancel();
                }
                catch (ObjectDisposedException ode)
                {
                    log.Info(ode);
                }
                catch (AggregateException ae)
                {
                    log.Info(ae);
                }
            }
        }

		/// <summary>
		/// Removes rows by their original indexes: each removal shifts later items down by one, so
		/// the index is reduced by the number already removed. Example: rows 1 and 3 of five
		/// entries remove index 1, then index 2, which held the original row 3; this works out only
		/// for ascending rows.
		/// </summary>
		void RemoveRows(List<Tuple<ProgressStatusEntry, object>> entries, Dictionary<object, int> sourceToIndex, IEnumerable<uint> rows)
		{
			var removedCount = 0;
			foreach (var row in rows) 
			{
				var idx = (int)row;
				entries.RemoveAt (idx - removedCount);
				removedCount++;
			}

			// Every later row has moved, so the index map is rebuilt from scratch.
			sourceToIndex.Clear ();
			for (int i = 0; i < entries.Count; i++) 
			{
				sourceToIndex[entries[i].Item2] = i;
			}
		}

		void HandleTableRowClicked(NSTableView table)
		{
			if (table == detailsTableView) 
			{
				return;
			}

			// AppKit reports -1 for ClickedRow or ClickedColumn when the click did not land on a
			// cell, so such clicks are ignored.
			var rowIdx = (int)table.ClickedRow;
			var colIdx = (int)table.ClickedColumn;

			if (rowIdx < 0 || colIdx < 0) 
			{
				return;
			}

			var tableColumn = table.TableColumns () [colIdx];
			if (!string.Equals (tableColumn.Identifier, "Status")) 
			{
				return;
			}

			var tuple =  WatchedEntryAtRow(rowIdx);
			if (tuple == null || tuple.Item1 == null)
			{
				return;
			}

            // Only finished jobs open their statistics report; clicks on a running job's status do
            // nothing.
            if (tuple.Item1.OperationStatus.IsFinished())
            {
                BackupStatisticsWindowManager.Instance.ShowBackupStatistics(tuple.Item1.StatisticsReport);
            }
		}

		void UpdateButtons()
		{
			// Makes AppKit call validateToolbarItem for each visible toolbar item, which decides
			// whether that item is enabled.
			Window.Toolbar.ValidateVisibleItems ();           
		}

		[Export("validateToolbarItem:")]
		bool ValidateToolbarItem(NSToolbarItem item)
		{
			// RemoveAll is enabled whenever the tasks table has rows; Remove needs a selection;
			// Cancel needs at least one selected row still Waiting or InProgress; any other item
			// is enabled when rows are selected.
			var hasSelectedRows = tasksTableView != null && tasksTableView.SelectedRowCount >= 1;

            if (item.Identifier == "RemoveAllButton")
            {
                if (tasksTableView.RowCount > 0)
                {
                    return true;
                }
                return false;
            }

			if (!hasSelectedRows) 
			{
				return false;
			}

			if (item.Identifier == "RemoveButton") 
			{
				return true;
			}

			if (item.Identifier == "CancelButton") 
			{
				foreach (nuint rawIdx in tasksTableView.SelectedRows) 
				{
					var idx = (int)rawIdx;

					var entry = EntryAtRow (tasksTableView, idx).Item1;
					if (entry.OperationStatus == OperationStatus.Waiting || entry.OperationStatus == OperationStatus.InProgress) 
					{
						return true;
					}
						
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Shows the entry's humanized exception, or a generic unknown-error text when it has none,
		/// as a sheet on the progress window.
		/// </summary>
		void ShowDetailsForEntry(ProgressStatusEntry entry)
		{
			if(entry == null)
			{
				return;
			}

			var exception = entry.Exception;
			var errorStr = exception != null ? ExceptionHumanizer.Instance.Humanize(exception) : Resources.ProgressWindowController_ShowErrorForEntry_Unknown_error;

			using (var alert = new NSAlert ()) 
			{							
				alert.AlertStyle = NSAlertStyle.Critical;
				alert.Window.Title = Resources.ProgressWindowController_error_Alert;
				alert.MessageText = errorStr;
				alert.InformativeText = "";
				alert.ShowsSuppressionButton = false;
				alert.AddButton (Resources.ProgressWindowController_ShowErrorForEntry_OK);
				alert.RunSheetModal (Window);
			}
		}

		Tuple<ProgressStatusEntry, object> DetailsEntryAtRow(int r)
		{
			// Reads under the lock and returns null when r is past the end of the list.
			Tuple<ProgressStatusEntry, object> tuple = null;
			lock (detailEntrySync) 
			{
				if (detailEntries.Count > 0 && r < detailEntries.Count) 
				{
					tuple = detailEntries [r];
				}
			}

			return tuple;
		}

		Tuple<ProgressStatusEntry, object> WatchedEntryAtRow(int r)
		{
			// Returns null only for an empty list; any other row outside the list throws.
			if(watchedEntries.Count == 0)
			{
				return null;
			}
			return watchedEntries [r];
		}

		Tuple<ProgressStatusEntry, object> EntryAtRow(NSTableView table, int r)
		{
			// Sends a row lookup to the list behind the given table; any other table gets null.
			if (table == detailsTableView) 
			{
				return DetailsEntryAtRow (r);
			}
			if (table == tasksTableView) 
			{
				return WatchedEntryAtRow (r);
			}
			return null;
		}

		NSObject StatusStringForEntry(ProgressStatusEntry entry)
		{
			// Waiting-for-connection text applies only to InProgress rows. Done gets a warning
			// icon when its statistics report has failures, an OK icon for a clean report and
			// plain text with no report. Cancelled and Failed always get an icon, and any other
			// status yields null, leaving the cell empty.
			if (entry.OperationStatus == OperationStatus.InProgress && entry.WaitingForConnection) 
			{
				return new NSString (Resources.ProgressWindowController_StatusStringForEntry_Waiting_for_internet_connection);
			}

            if (entry.OperationStatus == OperationStatus.Waiting)
            {
                return new NSString (Resources.ProgressWindowController_StatusStringForEntry_Waiting);
            }

            if (entry.OperationStatus == OperationStatus.Done)
            {
                if (entry.StatisticsReport != null)
                {
                    if (entry.StatisticsReport.HasFails)
                    {
                        return AddIconToText(ExclamationIconString, Resources.ProgressWindowController_StatusStringForEntry_Done);
                    }
                    return AddIconToText(OkIconString, Resources.ProgressWindowController_StatusStringForEntry_Done);
                }
                return new NSString (Resources.ProgressWindowController_StatusStringForEntry_Done);
            }

            if (entry.OperationStatus == OperationStatus.InProgress)
            {
                return new NSString (Resources.ProgressWindowController_StatusStringForEntry_In_Progress);
            }

            if (entry.OperationStatus == OperationStatus.Cancelled)
            {
                return AddIconToText(CrossIconString, Resources.ProgressWindowController_StatusStringForEntry_Cancelled);
            }

            if (entry.OperationStatus == OperationStatus.Failed)
            {
                return AddIconToText(StopIconString, Resources.ProgressWindowController_StatusStringForEntry);
            }

            return null;
		}

        static NSMutableAttributedString AddIconToText(string iconString, string textString)
        {
            // Builds "icon text" with the first character in the emoji font at size 10 and the
            // rest, from the space on, in the 13-point system font.
            var text = new NSMutableAttributedString(iconString + " " + textString);
            text.AddAttribute((NSString)"NSFont", NSFont.FromFontName("Apple Color Emoji", 10), new NSRange(0, 1));
            text.AddAttribute((NSString)"NSFont", NSFont.SystemFontOfSize(13), new NSRange(1, text.Length - 1));

            return text;
        }

        [Export("tableViewSelectionDidChange:")]
        void SelectionDidChange(NSNotification note) 
		{
			UpdateButtons ();
		}

		[Export("numberOfRowsInTableView:")]
		nint NumberOfRowsInTableView(NSTableView table)
		{
			// Data-source row count for whichever table asks; unknown tables get zero.
			if (table == detailsTableView) 
			{
				return detailEntries.Count;
			}

			if (table == tasksTableView) 
			{			
				return watchedEntries.Count;
			}

			return 0;
		}

		[Export("tableView:objectValueForTableColumn:row:")]
		NSObject ValueForTableViewRow(NSTableView table, NSTableColumn column, nint row)
		{					
			// Path and CurrentFile split the destination into folder and file name, so
			// /Restore/Docs/a.txt shows /Restore/Docs and a.txt; Operation and Task both show the
			// operation name.
			var tuple = EntryAtRow (table, (int)row);
			if (tuple == null || tuple.Item1 == null) 
			{
				return NSString.Empty;
			}

			var entry = tuple.Item1;
			if (string.Equals (column.Identifier, "Operation")) 
			{
				return new NSString (entry.Operation ?? string.Empty);
			}

			if (string.Equals (column.Identifier, "Path")) 
			{
                if (!string.IsNullOrWhiteSpace(entry.Destination))
                {
                    return new NSString(Path.GetDirectoryName(entry.Destination) ?? NSString.Empty);
                }

				return NSString.Empty;
			}

			if (string.Equals (column.Identifier, "CurrentFile")) 
			{
                if (!string.IsNullOrWhiteSpace(entry.Destination))
                {
                    return new NSString(Path.GetFileName(entry.Destination) ?? NSString.Empty);
                }

				return NSString.Empty;
			}

			if (string.Equals (column.Identifier, "Progress")) 
			{
				// The slider cell set up in WindowDidLoad draws this value.
				return new NSNumber (entry.Progress);
			}

			if (string.Equals (column.Identifier, "Status")) 
			{
				return StatusStringForEntry (entry);
			}

			if (string.Equals (column.Identifier, "Task")) 
			{			
				return new NSString (entry.Operation ?? string.Empty);
			}

			if (string.Equals (column.Identifier, "Source")) 
			{
				return new NSString (entry.Source ?? string.Empty);
			}

			if (string.Equals (column.Identifier, "Destination")) 
			{
				return new NSString (entry.Destination ?? string.Empty);
			}

			return NSString.Empty;
		}

		[Export ("tableView:willDisplayCell:forTableColumn:row:")]
		void WillDisplayCell (NSTableView table, NSCell cell, NSTableColumn column, nint row)
		{
            // The details lookup returns null for a row past a cleared list; such a row shows nothing.
            var entry = EntryAtRow(table, (int)row)?.Item1;
            if (entry == null)
            {
                return;
            }
            if (string.Equals(column.Identifier, "Progress"))
            {
                var progressCell = (cell as SliderCell);
				var progressString = "";
                // Text is built only when both numbers are known. HandleOnProgress never stores -1
                // placeholders, so an entry that got no numbers shows an empty label. Size units
                // go through ToSizeString, file units as plain counts.
                if (entry.Total > 0 && entry.Current >= 0)
				{
                    if (entry.ProgressUnit == ProgressUnit.Size)
					{
                        progressString = string.Format(Resources.ProgressWindowController_WillDisplayCell_progress_in_size, entry.Current.ToSizeString(), entry.Total.ToSizeString());
                    }
                    else if (entry.ProgressUnit == ProgressUnit.File)
                    {
                        progressString = string.Format(Resources.ProgressWindowController_WillDisplayCell_progress_in_files, entry.Current, entry.Total);
					}
				}

				if (progressCell != null)
				{
					// The string is set even when empty because the column shares one cell for all
					// rows, so a row must not keep the previous row's text.
					progressCell.InfoString = new NSString (progressString);
				}
			} 
		}

        public void OperationMainWillStart(BaseOperation operation)
        {
            var recover = operation as BaseRecoverOperation;
            if (recover == null)
            {
                return;
            }

            // A restore already cancelled gets no details row.
            if (recover.IsCancelled())
            {
                return;
            }

            // The -1 values tell HandleOnProgress there are no numbers yet, so only the name,
            // paths and InProgress status are set.
            HandleOnProgress(recover, recover.OperationName, recover.SystemName + recover.ServerPath, recover.SavePath, -1, -1, ProgressUnit.Size, OperationStatus.InProgress, null);
        }

        public void OperationMainDidMakeProgress(BaseOperation operation, long current, long total)
        {
            var recover = operation as BaseRecoverOperation;
            if (recover == null)
            {
                return;
            }

            // Null paths only matter on the first report for the operation, where they become
            // empty strings.
            HandleOnProgress(recover, recover.OperationName, null, null, current, total, ProgressUnit.Size, OperationStatus.InProgress, null);
        }

        public void OperationMainDidFinish(BaseOperation operation, Exception ex)
        {
            var recover = operation as BaseRecoverOperation;
            if (recover == null)
            {
                return;
            }

            // Cancellation outranks the exception, so a cancelled restore that threw still shows
            // Cancelled.
            var status = OperationStatus.Done;
            if (recover.IsCancelled())
                status = OperationStatus.Cancelled;
            else if(ex != null)
                status = OperationStatus.Failed;

            HandleOnProgress(recover, recover.OperationName, null, null, -1, -1, ProgressUnit.Size, status, ex);
        }

        /// <summary>
        /// Adds a Waiting row for a restore the first time it is seen and switches it to InProgress
        /// once isExecuting is true.
        /// </summary>
        void OnRecoverOperationExecuting(BaseOperation op, bool isExecuting)
        {
            var rop = op as BaseRecoverOperation;
            if (rop == null)
            {
                return;
            }

            // Runs on the main thread because it changes watchedEntries; a restore cancelled
            // before this runs gets no row.
            this.BeginInvokeOnMainThread(() =>
            {
                if (rop.IsCancelled())
                {
                    return;
                }

                int rowIdx = -1;

                if (!progressSourceToWatchedIndexMapping.TryGetValue(rop, out rowIdx))
                {
                    var entry = new ProgressStatusEntry()
                    {
                        Operation = Resources.ProgressWindowController_OnRecoverOperationExecuting_Recover,
                        OperationStatus = OperationStatus.Waiting,
                        Source = string.Format("{0}\\{1}", rop.SystemName, rop.ServerPath),
                        Destination = rop.SavePath
                    };

                    rowIdx = watchedEntries.Count;
                    progressSourceToWatchedIndexMapping[rop] = rowIdx;
                    watchedEntries.Add(Tuple.Create(entry, (object)rop));

                    if (tasksTableView != null)
                    {
                        tasksTableView.ReloadData();
                        tasksTableView.ScrollRowToVisible(rowIdx);
                    }
                }

                // The handler runs again when execution starts, and the row found through the map
                // switches to InProgress.
                if (isExecuting)
                {
                    watchedEntries[rowIdx].Item1.OperationStatus = OperationStatus.InProgress;

                    if (tasksTableView != null)
                    {
                        tasksTableView.ReloadData(new NSIndexSet(rowIdx), ColumnsIndexSet(tasksTableView));
                    }
                }
            });
        }

        void OnOperationCompleted(BaseOperation op, bool succeeded)
        {
            // Releases the restore's token source and sleep prevention, then writes the final
            // status on its tasks row.
            this.BeginInvokeOnMainThread(() =>
            {
                CancellationInfo cancellationInfo;
                if (cancellations.TryGetValue(op, out cancellationInfo))
                {
                    cancellationInfo.Source.Dispose();
                    cancellationInfo.PreventSleep.Dispose();
                    // Without the entry, later cancel actions skip this job.
                    cancellations.Remove(op);
                }

                int rowIdx = -1;
                if (progressSourceToWatchedIndexMapping.TryGetValue(op, out rowIdx))
                {
                    var entry = watchedEntries[rowIdx].Item1;
                    entry.StatisticsReport = RecoveryStatisticsReport.Create(op);

                    // Precedence: an abort from AbortAllTasks, then failure with no succeeded
                    // sub-operations, else Cancelled or Done. Example: a restore that failed on
                    // some items while NumOfSucceededOperations is 3 ends Done, not Failed.
                    if (abortedSources.ContainsKey(op))
                    {
                        entry.OperationStatus = OperationStatus.Failed;
                        entry.Exception = abortedSources[op];
                        abortedSources.Remove(op);    
                    }
                    else if (op.IsFailed() && op.NumOfSucceededOperations() == 0)
                    {   
                        entry.OperationStatus = OperationStatus.Failed;
                        entry.Exception = op.FailDetails;
                    } 
                    else
                    {
                        entry.OperationStatus = op.IsCancelled() ? OperationStatus.Cancelled : OperationStatus.Done;
                    }

                    if (tasksTableView != null)
                    {
                        tasksTableView.ReloadData(new NSIndexSet(rowIdx), ColumnsIndexSet(tasksTableView));
                    }
                }

                // The finished job may have been what kept Cancel enabled.
                UpdateButtons();
            });
        }

        NSIndexSet ColumnsIndexSet(NSTableView tableView)
        {
            // Index set of every column, so a single-row reload redraws all its cells.
            var columnsIndexSet = new NSMutableIndexSet();
            for (uint i = 0; i < tableView.ColumnCount; i++)
            {
                columnsIndexSet.Add(i);
            }
            return columnsIndexSet;
        }

        /// <summary>
        /// Allowed moves: any status to itself, anything out of Waiting, and InProgress to Done,
        /// Failed or Cancelled. Finished states are final.
        /// </summary>
        bool CanChangeStatus(ProgressStatusEntry entry, OperationStatus status)
        {
            if (entry.OperationStatus == status)
            {
                return true;
            }

            if (entry.OperationStatus == OperationStatus.Waiting)
            {
                return true;
            }

            if (entry.OperationStatus == OperationStatus.InProgress)
            {
                return status == OperationStatus.Done 
                    || status == OperationStatus.Failed 
                    || status == OperationStatus.Cancelled;
            }

            return false;
        }

        void RemoveTooOldDetails()
        {
            // Drops every Done, Cancelled and Failed details row, whatever its age, and rebuilds
            // the index map; it runs each time a details entry reaches one of those states.
            var failedRows = new List<uint>();
            var finishedRows = new List<uint>();

            lock (detailEntrySync)
            {
                for (uint i = 0; i < detailEntries.Count; ++i)
                {
                    var status = detailEntries[(int)i].Item1.OperationStatus;

                    if (status == OperationStatus.Failed)
                    {
                        failedRows.Add(i);
                    }
                    else if (status == OperationStatus.Cancelled || status == OperationStatus.Done)
                    {
                        finishedRows.Add(i);
                    }
                }

                // Both lists feed a single removal pass.
                var rows = new List<uint>(finishedRows.Count + failedRows.Count);
                rows.AddRange(finishedRows);
                rows.AddRange(failedRows);

                if (rows.Count > 0)
                {
                    RemoveRows(detailEntries, progressSourceToDetailsIndexMapping, rows);
                }
            }

            // The reload runs outside the lock and only when something was removed.
            if (failedRows.Count + finishedRows.Count > 0 && detailsTableView != null)
            {
                detailsTableView.ReloadData();
            }
        }

        void HandleOnProgress(object progressSource, string opName, string src, string dst, long current, long total, ProgressUnit unit, OperationStatus status, Exception ex)
        {
            // Central update for a details row, used by backup items and restore callbacks; it can
            // be called from any thread and does its work on the main thread. The progress source
            // is the row key, so the first call creates a row and later calls update it.
            this.BeginInvokeOnMainThread(() =>
                {
                    int rowIdx = -1;

                    ProgressStatusEntry entry;
                    bool detailsIndexIsFound;
                    lock (detailEntrySync)
                    {
                        // Lookup and insertion happen under the lock so the list and its map stay
                        // in step for readers.
                        detailsIndexIsFound = progressSourceToDetailsIndexMapping.TryGetValue(progressSource, out rowIdx);
                        if (detailsIndexIsFound)
                        {
                            entry = detailEntries[rowIdx].Item1;
                        }
                        else
                        {
                            entry = new ProgressStatusEntry()
                            {
                                OperationStatus = status,
                                Source = src ?? "",
                                Destination = dst ?? ""
                            };

                            rowIdx = detailEntries.Count;
                            lock (detailEntrySync)
                            {
                                detailEntries.Add(Tuple.Create(entry, progressSource));
                            }
                            progressSourceToDetailsIndexMapping[progressSource] = rowIdx;
                        }
                    }

                    // A move CanChangeStatus refuses is dropped only when the operation name is
                    // unchanged; a report under a new name overrides it. Example: a Done row
                    // receiving InProgress under the same name is ignored.
                    if (!CanChangeStatus(entry, status) && opName == entry.Operation)
                    {
                        return;    
                    }

                    // Numbers apply only when current is non-negative and total positive, so -1
                    // placeholders keep earlier values.
                    if (current >= 0 && total > 0)
                    {
                        if (detailsIndexIsFound)
                        {
                            // Progress never goes backwards on an existing row: with Current at
                            // 500, a report of 300 drops the whole update, status and name
                            // included.
                            if (entry.Current > current)
                            {
                                return;    
                            }
                        }

                        entry.Current = current;
                        entry.Total = total;
                        entry.ProgressUnit = unit;
                    }

                    // A null exception never clears one stored earlier.
                    if (ex != null)
                    {
                        entry.Exception = ex;
                    }

                    entry.Operation = opName;
                    entry.OperationStatus = status;

                    if (detailsTableView != null)
                    {
                        // An existing row redraws in place. A new row needs a full reload, which
                        // loses the selection, so the selection is saved and reapplied.
                        if (detailsIndexIsFound)
                        {
                            detailsTableView.ReloadData(new NSIndexSet(rowIdx), ColumnsIndexSet(detailsTableView));    
                        }
                        else
                        {
                            var selectedRows = detailsTableView.SelectedRows;
                            var scrollView = detailsTableView.EnclosingScrollView;

                            detailsTableView.ReloadData();
                            detailsTableView.SelectRows(selectedRows, false);

                            #region scroll to last insert record
                            // Auto-scroll only when the row before the new one is visible, that
                            // is, when the user is already at the bottom; with a single row, that
                            // row itself is checked.
                            var prevEntryRow = detailsTableView.RectForRow(detailsTableView.RowCount - (detailsTableView.RowCount >= 2 ? 2 : 1));
                            prevEntryRow = scrollView.ConvertRectFromView(prevEntryRow, detailsTableView);

                            if (scrollView.VisibleRect().IntersectsWith(prevEntryRow))
                            { 
                                var newEntryRow = detailsTableView.RectForRow(detailsTableView.RowCount - 1);
                                detailsTableView.ScrollRectToVisible(newEntryRow);
                            }
                            #endregion
                        }
                    }

                    // Reaching a finished state removes all finished details rows, this one
                    // included, right after it was drawn.
                    if (entry.OperationStatus == OperationStatus.Done
                        || entry.OperationStatus == OperationStatus.Cancelled
                        || entry.OperationStatus == OperationStatus.Failed)
                    {
                        RemoveTooOldDetails();
                    }
                });
        }
    }
}
