/*
 * Drives the macOS backup view: a table of chosen files and folders with their sizes, plus the
 * email-report, retention and schedule settings kept in the user config, and the button that
 * starts or cancels a backup. A run begins in RunBackupBtnClicked, which checks the selection,
 * network, account status and quota, and gets a passphrase for UltraSafeMAX accounts.
 * PerformBackup then runs the engine on a long-running task. Its continuation runs
 * HandleUIOnBackup and OnBackupCompleted, which restore the UI, send reports and may quit a
 * windowless scheduled app. cancelBackupSrc is the shared run state: it is non-null while a run is
 * active and is cleared when the run ends. Scheduler messages and a 30-second retry selector enter
 * the same path.
 */
using System.IO;
using System.Collections.Generic;
using Foundation;
using AppKit;
using System;
using ObjCRuntime;
using System.Diagnostics;
using System.Security;
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Core.Domain;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Schedule;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Contracts.Infiniscale;
using System.Linq;
using VALSAFEN.SharedEverywhere;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.EmailReport;
using VALSAFEN.Client.Core.Upload;
using Communication;
using Receiver = VALSAFEN.Client.Mac.Communication.Receiver;
using VALSAFEN.Client.Core.Internet;
using DorbeVex.ValleLin.Mac;
using VALSAFEN.Client.Core.Monitoring;
using Context = System.Context;
using VALSAFEN.Client.Mac.UI.Progress;
using Operations.Logger;
using Native = VALSAFEN.Client.Mac.Native;
using Properties = VALSAFEN.Client.Mac.Properties;
using Utilities = VALSAFEN.Client.Mac.UI.Utilities;
using UltraSafeMAX = VALSAFEN.Client.Mac.UI.UltraSafeMAX;

namespace DorbeVex.Client.Mac
{
	/// <summary>
	/// Registered under this name so the Objective-C runtime and the nib can resolve the class; the
	/// Export and Action attributes below bind table data-source, delegate and control callbacks to
	/// these methods.
	/// </summary>
	[Register("FileSelectionViewController")]
	public class FileSelectionViewController : Misc.NSLocalizableViewController
	{
		private static ILog log = Context.I.LogManager.GetLog<FileSelectionViewController>();

		/// <summary>
		/// Backing list for the table, created in LoadView from the database; the table callbacks
		/// and backup checks read it, so they assume LoadView has already run.
		/// </summary>
		private FileFolderContainer selectedFilesFolders;

		/// <summary>
		/// These identifiers are compared with each column's Identifier, so they must match the
		/// identifiers set on the table columns in the nib.
		/// </summary>
		const string FileFolderColumnId = @"FileFolderColumn";
		const string SizeColumnId = @"SizeColumn";

		/// <summary>
		/// Segment positions of the add/remove control, compared with SelectedSegment in
		/// AddRemoveControlAction.
		/// </summary>
		const int AddSegmentIndex = 0;
		const int RemoveSegmentIndex = 1;

		/// <summary>
		/// Captured during construction, which AppKit does on the main thread;
		/// PrintStatistics(object) posts timer ticks through it so labels change only on the UI
		/// thread.
		/// </summary>
		private readonly SynchronizationContext syncContext = SynchronizationContext.Current;
		
		/// <summary>
		/// Inclusive bounds for retention days, applied to both typed and stepper values before
		/// anything is saved.
		/// </summary>
		const int RetentionPolicyDaysMin = 1;
		const int RetentionPolicyDaysMax = 9999;

		/// <summary>
		/// Account limits at or above this value are shown as unlimited in
		/// ShowSpaceUsageNotification; 99 × 2^40 = 108851651149824.
		/// </summary>
		const long UnlimitedThreshold = 108851651149824L; // 99 TB

		VALSAFEN.Client.Mac.UI.MainWindow.Schedule.ScheduleWindowController scheduleWinCtrl;

		/// <summary>
		/// Non-null exactly while a backup run is active: created in RunBackupBtnClicked, then
		/// disposed and cleared in PerformBackup's continuation. Other methods test it to choose
		/// between start and cancel, to ignore scheduler triggers during a run, and to avoid
		/// terminating the app.
		/// </summary>
		CancellationTokenSource cancelBackupSrc;
		EmailMatch emailMatch = new EmailMatch();
		/// <summary>
		/// Lock taken around numberOfSizeCalculationTasks updates in AddFileFolder; both updates
		/// are also posted to the main thread.
		/// </summary>
		object runBackupBtnSync = new object();

		UltraSafeMAX.IUltraSafeMAXKeychain umaxKeychain;
		IUltraSafeMAXUserInteraction umaxInteraction;

		/// <summary>
		/// Keeps a second over-quota alert from opening while one runs modally; it is set before
		/// the sheet runs and cleared after it returns.
		/// </summary>
		private bool totalSizeExceedsAccountSizeAlertIsShown = false;

		/// <summary>
		/// Counts overlapping activities, such as a backup run and a report email send, that keep
		/// the spinner running; the sleep blocker lives from the first start to the last finish.
		/// </summary>
		private int progressCounter = 0;

		private bool registeredForEvents;

		/// <summary>
		/// Size calculations started by AddFileFolder that have not finished yet; Run Backup stays
		/// disabled while this is above zero.
		/// </summary>
		private int numberOfSizeCalculationTasks;

		/// <summary>
		/// Set while a scheduler-triggered run is being started, so a second SchedulerTriggered
		/// message arriving meanwhile is ignored; volatile because messages can arrive on other
		/// threads.
		/// </summary>
		private volatile bool _backupRunningByScheduler;

		public FileSelectionViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public FileSelectionViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Used where the UltraSafeMAX keychain and prompt exist; the other constructors leave both
		/// null, and RunBackupBtnClicked then refuses to back up an UltraSafeMAX account.
		/// </summary>
		public FileSelectionViewController(UltraSafeMAX.IUltraSafeMAXKeychain umaxKeychain, IUltraSafeMAXUserInteraction umaxInteraction)
			: this()
		{
			if (umaxKeychain == null)
			{
				throw new ArgumentNullException(nameof(umaxKeychain));
			}
			if (umaxInteraction == null)
			{
				throw new ArgumentNullException(nameof(umaxInteraction));
			}

			this.umaxInteraction = umaxInteraction;
			this.umaxKeychain = umaxKeychain;
		}

		/// <summary>
		/// Loads the "FileSelectionView" nib from the main bundle; every constructor ends in
		/// Initialize so the message subscription is made however the controller is created.
		/// </summary>
		public FileSelectionViewController() : base("FileSelectionView", NSBundle.MainBundle)
		{
			Initialize();
		}

		/// <summary>
		/// Subscribes to the static Receiver event; the flag stops a second call from adding a
		/// duplicate handler and tells Dispose whether to unsubscribe.
		/// </summary>
		void Initialize()
		{
			if (!registeredForEvents)
			{
				Receiver.OnMessageReceived += OnMessageReceived;
				registeredForEvents = true;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			// The static event holds a reference to this instance, so the handler must be removed
			// here or the controller stays reachable and keeps handling messages.
			if (registeredForEvents)
			{
				Receiver.OnMessageReceived -= OnMessageReceived;
				registeredForEvents = false;
			}

			// Drops pending performSelector requests aimed at this object, including a queued
			// 30-second scheduled-backup retry, so none fires on a disposed controller.
			NSObject.CancelPreviousPerformRequest(this);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Typed access to the loaded view; the cast throws if the nib's view is of another class.
		/// </summary>
		public new FileSelectionView View
		{
			get { return (FileSelectionView)base.View; }
		}

		IDisposable preventSleep;

		/// <summary>
		/// Called on the main thread when a backup or an email send starts. The first call creates
		/// the sleep blocker, and each call increments the counter. A backup followed by a report
		/// send gives 2, so the spinner stops only after both finish.
		/// </summary>
		private void OnBackupStarted()
		{
			if (progressCounter == 0 && preventSleep == null)
			{
				preventSleep = new Native.PreventSleep(Properties.Resources.FileSelectionViewController_Backup_is_in_progress);
			}
			++progressCounter;
			MoreInfoDisclosure.Hidden = true;
			MoreInfoDisclosure.State = NSCellStateValue.Off;
			UnsuccessNotificationLabel.Hidden = true;
			ProgressIndicator.Hidden = false;
			ProgressIndicator.StartAnimation(this);
		}

		/// <summary>
		/// Balances OnBackupStarted; only when the counter returns to zero are the spinner stopped,
		/// the sleep blocker released and the disclosure button shown again.
		/// </summary>
		private void OnBackupFinished()
		{
			--progressCounter;
			if (progressCounter == 0)
			{
				ProgressIndicator.Hidden = false;
				ProgressIndicator.StopAnimation(this);
				preventSleep.Dispose();
				preventSleep = null;
				MoreInfoDisclosure.Hidden = false;
			}
		}

		/// <summary>
		/// Builds the view after the nib loads. It styles the retention checkbox title, fills the
		/// account notices and email settings from the session, and loads the selection from the
		/// database with its events hooked. It also loads retention settings, starts size
		/// recalculation and creates the schedule controller.
		/// </summary>
		public override void LoadView()
		{
			base.LoadView();
			// The whole title string gets the small system font, replacing whatever font the HTML
			// conversion produced.
			NSFont smallSysfont = NSFont.SystemFontOfSize((int)NSFont.SmallSystemFontSize);
			NSMutableAttributedString str = new NSMutableAttributedString(Utilities.TextUtility.CreateWithHTML(Properties.Resources.FileSelectionView_RetentionPolicySwitch));
			str.BeginEditing();
			str.AddAttribute((NSString)"NSFont", smallSysfont, new NSRange(0, str.Length));
			str.EndEditing();
			RetentionPolicyCheckBoxTitle.AttributedStringValue = str;

			IInfiniscaleAccount accountInfo = UserSession.Instance.AccountInfo;
			CounterLabel.ObjectValue = new NSString();
			CounterLabel.Hidden = false;
			UnsuccessNotificationLabel.ObjectValue = new NSString();
			UnsuccessNotificationLabel.Hidden = false;
			MoreInfoDisclosure.Hidden = true;
			ShowTrialNotification(accountInfo);
			ShowSpaceUsageNotification(accountInfo);
			ReloadEmailReportBottomLabel();
			EmailSendOption.SelectItem((int)UserSession.Instance.UserConfig.SendEmailReports);
			EmailsBox.Enabled = UserSession.Instance.UserConfig.SendEmailReports != EmailReportOptions.DoNotSend;
			// Both container events can be raised off the main thread, so each handler posts its
			// UI work to it.
			selectedFilesFolders = FileFolderContainer.LoadFromDatabase();
			selectedFilesFolders.DataUpdated += DataUpdatedHandler;
			selectedFilesFolders.DataSizeUpdated += DataSizeUpdatedHandler;

			LoadRetentionPolicySettings();

			selectedFilesFolders.CheckAvailabilityAll();

			// Background recalculation is skipped for a windowless scheduled launch;
			// OnMessageReceived recalculates before starting that run. Otherwise Run Backup and
			// Add/Remove stay disabled until the recalculation ends.
			if (!ThisApp.IsScheduledAndNoVisibleWindows)
			{
				RunBackupBtn.Enabled = false;
				AddRemoveSegmentedControl.Enabled = false;
				Task.Factory.StartNew(
					() =>
					{
						try
						{
							selectedFilesFolders.RecalculateAllItemsSize();
						}
						catch (Exception ex)
						{
							log.Error(ex);
						}
						finally
						{
							// Re-enabling is in finally, so a failed recalculation still leaves
							// the controls usable.
							InvokeOnMainThread(() =>
							{
								UpdateBackupsetSizeLabel();
								RunBackupBtn.Enabled = true;
								AddRemoveSegmentedControl.Enabled = true;
							});
						}
					});
			}
			// The first column gets a custom cell that draws an icon beside the path;
			// TableViewWillDisplayCell picks the icon for each row.
			var imageTextCell = new ImageTextCell("");
			imageTextCell.IconXOffset = 2f;
			imageTextCell.IconYOffset = 0.5f;
			imageTextCell.FlipIcon = true;
			imageTextCell.LineBreakMode = NSLineBreakMode.TruncatingTail;
			imageTextCell.Editable = false;
			FilesFoldersTableView.TableColumns()[0].DataCell = imageTextCell;
			// Remove starts disabled because no row is selected yet; OnSelectionChanged enables it
			// later.
			AddRemoveSegmentedControl.SetEnabled(false, RemoveSegmentIndex);

			// The scheduler is keyed by the account login, so each user has their own launchd job.
			var scheduler = new LaunchdScheduler(UserSession.Instance.AccountInfo.Login);
			scheduleWinCtrl = new VALSAFEN.Client.Mac.UI.MainWindow.Schedule.ScheduleWindowController(scheduler);
			// event handling should be after LaunchdScheduler initialization, because during initialization we change Scheduler state.
			scheduleWinCtrl.SchedulerSettingsChanged += OnSchedulerDetailsChanged;

			UpdateBackupsetSizeLabel();

			// The launchd job is read on a worker thread, and the label is set on the captured UI
			// context; a failure is only logged and leaves the label unchanged.
			Task.Run(() => scheduler.GetBackupJob()).ContinueWith(
				t =>
				{
					try
					{
						var scheduledInfoString = GetScheduledInfo(t.Result);
						UpdateScheduleLabelInfo(scheduledInfoString);
					}
					catch (Exception ex)
					{
						log.Error(ex, "Cannot load scheduler task");
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Only a SchedulerTriggered message carrying the logged-in account's login starts a run.
		/// It must also find the view loaded, no run active and no scheduler start pending. A
		/// message with another login, or one arriving mid-run, is ignored.
		/// </summary>
		private void OnMessageReceived(object sender, Receiver.MessageReceivedArgs args)
		{
			log.Debug($"OnMessageReceived messageId:'{args?.MessageId}' data:'{args?.Data}");
			if (args?.MessageId != CommunicationMessages.SchedulerTriggered)
				return;

			string msgLogin = args?.Data;
			if (!_backupRunningByScheduler && View != null && cancelBackupSrc == null && msgLogin == UserSession.Instance.AccountInfo.Login)
			{
				// notify timer to sync users ignoring next runs.
				// backup should be started manually. job will be started again only after all processing finished or timeout elapsed.
				_backupRunningByScheduler = true;
				// Recalculation and the start both happen on the main thread; RunBackup passes
				// this controller as sender, so RunBackupBtnClicked treats the run as not
				// user-initiated.
				InvokeOnMainThread(() =>
				{
					try
					{
						selectedFilesFolders.RecalculateAllItemsSize();
						RunBackup();
					}
					catch (Exception ex)
					{
						log.Error(ex);
					}
					finally
					{
						// RunBackupBtnClicked is async void, so this runs at its first incomplete
						// await or when it returns, not when the backup ends; from then on a
						// non-null cancelBackupSrc blocks repeat triggers.
						_backupRunningByScheduler = false;
					}
				});
			}
		}

		// The 30-second retry that a scheduled run without network queues in RunBackupBtnClicked.
		[Export("onSchedulerTriggered:")]
		private void OnSchedulerTriggered(NSString login)
		{
			// Rebuilds the scheduler message so the retry passes through the same checks as a real
			// trigger.
			OnMessageReceived(this, new Receiver.MessageReceivedArgs(CommunicationMessages.SchedulerTriggered, login.ToString()));
		}

		/// <summary>
		/// Hides the label when there is no schedule text, for example when GetScheduledInfo
		/// returned null for a null trigger.
		/// </summary>
		private void UpdateScheduleLabelInfo(string info)
		{
			WhenScheduledLabel.StringValue = info ?? string.Empty;
			WhenScheduledLabel.Hidden = string.IsNullOrWhiteSpace(info);
		}

		/// <summary>
		/// Raised by the schedule window. It updates the label first, then writes the launchd job
		/// or deletes it when the trigger is null, and reports to monitoring whether a schedule now
		/// exists.
		/// </summary>
		private void OnSchedulerDetailsChanged(CalendarTrigger trigger)
		{
			UpdateScheduleLabelInfo(GetScheduledInfo(trigger));

			var scheduler = new LaunchdScheduler(UserSession.Instance.AccountInfo.Login, UserSession.Instance.UserWorkingDirectory, false);
			if (trigger != null)
				scheduler.SetBackupJob(trigger);
			else
				scheduler.DeleteBackupJob();
			
			SendBackupConfiguredEvent(trigger != null);
		}
		
		#region NSTableView DataSource

		[Export("tableViewSelectionDidChange:")]
		void SelectionDidChange(NSNotification note)
		{
			OnSelectionChanged();
		}

		[Export("numberOfRowsInTableView:")]
		nint NumberOfRowsInTableView(NSTableView table)
		{
			// The row count comes straight from the container, so each change to the container
			// must be followed by a table reload.
			return selectedFilesFolders.Count;
		}

		[Export("tableView:objectValueForTableColumn:row:")]
		NSObject ObjectValueForTableView(NSTableView table, NSTableColumn col, nint row)
		{
			// The path column shows the full path. The size column shows a not-available text for
			// missing items, a calculating text while Size has no value, and otherwise the
			// formatted size. Other columns get an empty string.
			if (col.Identifier == FileFolderColumnId)
			{
				return new NSString(selectedFilesFolders[(int)row].FullPath);
			}
			else if (col.Identifier == SizeColumnId)
			{
				if (!selectedFilesFolders[(int)row].Exists)
					return new NSString(Properties.Resources.FileSelectionViewController_ObjectValueForTableView_n_a);
				else if (!selectedFilesFolders[(int)row].Size.HasValue)
					return new NSString(Properties.Resources.FileSelectionViewController_ObjectValueForTableView_Calculating);
				else
					return new NSString(selectedFilesFolders[(int)row].Size.Value.ToSizeString());
			}

			return new NSString();
		}

		#endregion

		[Export("tableView:willDisplayCell:forTableColumn:row:")]
		private void TableViewWillDisplayCell(NSTableView table, NSObject cell, NSTableColumn col, nint row)
		{
			// The file icon is used only when the path exists as a file; otherwise the folder icon
			// is used, which also covers paths that no longer exist. Missing items are then drawn
			// in the disabled text color in every column.
			if (col.Identifier == FileFolderColumnId)
			{
				var imageTextCell = (ImageTextCell)cell;
				var path = selectedFilesFolders[(int)row].FullPath;
				var isFile = FileSystemUtilities.FileExists(path);
				imageTextCell.Icon = !isFile ? ImageUtility.GetIconForFolder() : ImageUtility.GetIconImageForFile(path);
			}

			(cell as NSTextFieldCell).TextColor = selectedFilesFolders[(int)row].Exists ? NSColor.ControlText : NSColor.DisabledControlText;
		}

		[Action("AddRemoveControlAction:")]
		private void AddRemoveControlAction(NSObject sender)
		{
			// The selected segment is the one just clicked: index 0 adds, index 1 removes, and any
			// other value does nothing.
			var segmentedControl = sender as NSSegmentedControl;

			if(segmentedControl.SelectedSegment == AddSegmentIndex)
			{
				AddFileFolder();
			}
			else if(segmentedControl.SelectedSegment == RemoveSegmentIndex)
			{
				RemoveFileFolder();
			}

		}

		#region Schedule

		/// <summary>
		/// Builds the schedule label from the most specific field set on the trigger, checking day,
		/// weekday, hour, minute and interval seconds in that order; it returns null for a null
		/// trigger or one with none of these set.
		/// </summary>
		public string GetScheduledInfo(CalendarTrigger trigger)
		{
			if (trigger != null)
			{
				if (trigger.HasDay)
				{
					return string.Format(Properties.Resources.FileSelectionView_trigger_hasday, trigger.Hour, trigger.Minute, trigger.Day);
				}
				else if (trigger.HasWeekday)
				{
					return string.Format(Properties.Resources.FileSelectionView_trigger_hasweekday, trigger.Hour, trigger.Minute,
						GetWeekdaysFullString(trigger.Weekday));
				}
				else if (trigger.HasHour)
				{
					return string.Format(Properties.Resources.FileSelectionView_trigger_hashour, trigger.Hour, trigger.Minute);
				}
				else if (trigger.HasMinute)
				{
					return Properties.Resources.FileSelectionView_trigger_hasminute;
				}
				else if (trigger.HasSeconds)
				{
					// Picks hours, minutes or seconds wording for an interval. 7200 s gives 2
					// hours with zero minutes and seconds, so hours text with 2. 1800 s fails the
					// hours test (Minutes is 30) and gives minutes text with 30. 90 s has 30
					// left-over seconds, so seconds text with 90.
					TimeSpan ts = TimeSpan.FromSeconds(trigger.Seconds);
					if (ts.TotalHours > 0 && ts.Minutes == 0 && ts.Seconds == 0)
					{
						return string.Format(Properties.Resources.FileSelectionView_trigger_everyhours, ts.TotalHours);
					}
					else if (ts.TotalMinutes > 0 && ts.Hours == 0 && ts.Seconds == 0)
					{
						return string.Format(Properties.Resources.FileSelectionView_trigger_everyminutes, ts.TotalMinutes);
					}
					else
					{
						return string.Format(Properties.Resources.FileSelectionView_trigger_everyseconds, ts.TotalSeconds);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The value is treated as a flag set. An exact None, Weekends or Workdays returns one
		/// text. Otherwise the Workdays and Weekends groups are listed first with their bits
		/// removed, then each remaining single day in enum order, joined with ", ".
		/// </summary>
		private string GetWeekdaysFullString(Weekday weekday)
		{
			var result = new List<string>();
			if (weekday == Weekday.None) { return Properties.Resources.ScheduleWindow_NotSet; }
			if (weekday == Weekday.Weekends) { return Properties.Resources.ScheduleWindow_Weekends; }
			if (weekday == Weekday.Workdays) { return Properties.Resources.ScheduleWindow_Workdays; }
			if (weekday.HasFlag(Weekday.Workdays))
			{
				result.Add(SingleWeekdayToString(Weekday.Workdays));
				// Subtracting clears exactly the group's bits only because HasFlag has just
				// confirmed that all of them are set.
				weekday -= Weekday.Workdays;
			}
			if (weekday.HasFlag(Weekday.Weekends))
			{
				result.Add(SingleWeekdayToString(Weekday.Weekends));
				weekday -= Weekday.Weekends;
			}
			// Group values cannot match again here: if present, their bits were removed above, and
			// if absent, HasFlag is false.
			foreach (var day in Enum.GetValues(typeof(Weekday)).Cast<Weekday>().ToArray())
			{
				if (day != Weekday.None && weekday.HasFlag(day))
				{
					result.Add(SingleWeekdayToString(day));
				}
			}
			return string.Join(", ", result.ToArray());
		}

		/// <summary>
		/// Maps each weekday value to its resource text; any value not listed falls back to the
		/// enum name.
		/// </summary>
		private string SingleWeekdayToString(Weekday weekday)
		{
			switch (weekday)
			{
				case Weekday.Friday:	return Properties.Resources.ScheduleWindow_g2w_zh_5gd;
				case Weekday.Monday:	return Properties.Resources.ScheduleWindow_ifC_Oh_A0G;
				case Weekday.Saturday:	return Properties.Resources.ScheduleWindow_BfN_wq_dI3;
				case Weekday.Sunday:	return Properties.Resources.ScheduleWindow_ccH_b0_7g3;
				case Weekday.Thursday:	return Properties.Resources.ScheduleWindow_pdi_VW_pWA;
				case Weekday.Tuesday:	return Properties.Resources.ScheduleWindow_WT7_Fg_pA1;
				case Weekday.Wednesday:	return Properties.Resources.ScheduleWindow_yQW_ly_JR0;
				case Weekday.None:	return Properties.Resources.ScheduleWindow_NotSet;
				case Weekday.Weekends:	return Properties.Resources.ScheduleWindow_Weekends;
				case Weekday.Workdays:	return Properties.Resources.ScheduleWindow_Workdays;
				default:
					return weekday.ToString();
			}
		}
		
		/// <summary>
		/// Entry point for scheduler-driven runs; passing this controller instead of RunBackupBtn
		/// marks the run as not user-initiated.
		/// </summary>
		public void RunBackup()
		{
			RunBackupBtnClicked(this);
		}

		#endregion

		/// <summary>
		/// Applies the stored report option and address to the controls; an empty stored address
		/// leaves the text field as it is.
		/// </summary>
		private void SetupEmailConfiguration()
		{
			var emailReportOption = UserSession.Instance.UserConfig.SendEmailReports;
			var emailToAddress = UserSession.Instance.UserConfig.SendEmailTo;

			EmailsBox.Enabled = emailReportOption != EmailReportOptions.DoNotSend;
			EmailSendOption.SelectItem((int)emailReportOption);

			if (!string.IsNullOrEmpty(emailToAddress))
			{
				EmailsBox.StringValue = new NSString(emailToAddress);
			}
		}

		/// <summary>
		/// Shown only for trial accounts when upgrading is allowed. The days left are the whole
		/// days of the remaining time, so 2.5 days gives 2 and half a day gives 0, which selects
		/// the expired text. The action words in the chosen text are then turned into links.
		/// </summary>
		private void ShowTrialNotification(IInfiniscaleAccount accountInfo)
		{
			if (accountInfo.IsTrial && ThisApp.Config.CanUpgrade)
			{
				var now = DateTime.Now;
				var days = (accountInfo.PlanEndDate - now).Days;

				TrialNotificationLabel.TextColor = NSColor.Knob;

				string actionUpgrade = Properties.Resources.upgrade;
				string actionSupport = Properties.Resources.support;

				string str = days <= 0
					? string.Format(Properties.Resources.Your_trial_period_has_expired_Your_account_may_be_deactivated_any_time_Please_contact_0_or_1, actionSupport, actionUpgrade)
					: string.Format(Properties.Resources.Your_trial_period_will_end_after_0_days_You_are_free_to_1_at_any_time, days, actionUpgrade);

				TrialNotificationLabel.StringValue = str;
				// Each link covers the first occurrence of its action word, found
				// case-insensitively in the formatted text.
				TrialNotificationLabel.Linkify(str.IndexOf(actionUpgrade, StringComparison.OrdinalIgnoreCase), actionUpgrade.Length, ThisApp.Config.GetUpgradeUrl(accountInfo.Login));
				TrialNotificationLabel.Linkify(str.IndexOf(actionSupport, StringComparison.OrdinalIgnoreCase), actionSupport.Length, ThisApp.Config.GetSupportUrl());

				TrialNotificationLabel.Hidden = false;
			}
			else
			{
				TrialNotificationLabel.Hidden = true;
			}
		}

		[Export("controlTextDidChange:")]
		private void EmailDidChange(NSNotification notification)
		{
		}

		/// <summary>
		/// Accounts allowed to exceed their size get a plain used-space message. Otherwise usage at
		/// or over the limit shows the 100% text, and usage below it shows the fraction used, e.g.
		/// 25 GB of 100 GB passes 0.25. A ratio other than 1 adds a note with the account size and
		/// ratio.
		/// </summary>
		private void ShowSpaceUsageNotification(IInfiniscaleAccount accountInfo)
		{
			var usedSpace = accountInfo.UsedSpace;
			var accountLimit = accountInfo.AccountLimit;
			string text;

			if (accountInfo.AllowUploadOverAccountSize)
			{
				// kind of welcome message :-)
				text = usedSpace > 0 ? string.Format(Properties.Resources.FileSelectionView_acc_size_files_count, usedSpace.ToSizeString()) : Properties.Resources.FileSelectionView_acc_size_no_files;
			}
			else
			{
				// The usual case, with no over-quota ratio or a ratio of exactly 1. A limit at or
				// above UnlimitedThreshold (99 TB) is shown as unlimited and gets no percentage.
				if (!accountInfo.AccountOverQuotaRatio.HasValue || accountInfo.AccountOverQuotaRatio.IsEquals(1.0))
				{
					if (usedSpace >= accountLimit)
					{
						text = string.Format(Properties.Resources.FileSelectionView_acc_size_100_percent, accountLimit.ToSizeString());
					}
					else if (accountLimit >= UnlimitedThreshold)
					{
						text = string.Format(Properties.Resources.FileSelectionView_acc_size_unlimited, usedSpace.ToSizeString());
					}
					else
					{
						// Cast to double first, because integer division would give 0 for any
						// usage below the limit.
						var percentage = (double)usedSpace / accountLimit;
						text = string.Format(Properties.Resources.FileSelectionView_acc_size_usage_percent, usedSpace.ToSizeString(), percentage, accountLimit.ToSizeString());
					}
				}
				else
				{
					if (usedSpace >= accountLimit)
					{
						text = string.Format(Properties.Resources.FileSelectionView_acc_size_100_percent, accountLimit.ToSizeString());
					}
					else
					{
						var percentage = (double)usedSpace / accountLimit;
						text = string.Format(Properties.Resources.FileSelectionView_acc_size_usage_percent, usedSpace.ToSizeString(), percentage, accountLimit.ToSizeString());
					}
					text = text + " (" + string.Format(Properties.Resources.FileSelectionView_EnforceAccountQuotaAtAspecifiedThreshold , accountInfo.AccountSize.ToSizeString(), accountInfo.AccountOverQuotaRatio.Value ) + ")";
				}
			}

			SetValueHelper.SetStringValue(UsageNotificationLabel, text);
		}

		/// <summary>
		/// Stepper changes go through the same range check and save path as typed values.
		/// </summary>
		[Action("RetPolicyStepplerChanged:")]
		private void RetPolicyStepplerChanged(NSStepper sender)
		{
			SetRetentionPolicyDays(sender.IntValue);
		}

		/// <summary>
		/// Rebuilds the hint under the email field from the stored config. With reports off, both
		/// the hint and the field are cleared. Otherwise an empty address or one failing the
		/// Matches check shows a red warning, and a matching address shows where reports go. The
		/// trimmed address is written back to the field.
		/// </summary>
		private void ReloadEmailReportBottomLabel()
		{
			var reportEmailTo = UserSession.Instance.UserConfig.SendEmailTo.Trim();
			if (UserSession.Instance.UserConfig.SendEmailReports == EmailReportOptions.DoNotSend)
			{
				emailReportBottomLabel.StringValue = "";
				EmailsBox.StringValue = string.Empty;
				return;
			}
				
			if (string.IsNullOrEmpty(reportEmailTo))
			{
				emailReportBottomLabel.StringValue = Properties.Resources.FileSelectionView_reports_email_empty;
				emailReportBottomLabel.TextColor = NSColor.Red;
			}
			else if (emailMatch.Matches(reportEmailTo))
			{
				emailReportBottomLabel.StringValue = string.Format(Properties.Resources.FileSelectionView_reports_will_be_sent, reportEmailTo);
				emailReportBottomLabel.TextColor = NSColor.ControlText;
			}
			else
			{
				emailReportBottomLabel.StringValue = Properties.Resources.FileSelectionView_reports_email_invalid;
				emailReportBottomLabel.TextColor = NSColor.Red;
			}
			
			EmailsBox.StringValue = reportEmailTo;
		}



		/// <summary>
		/// Starts a backup, or cancels the active one when cancelBackupSrc is set. Pending size
		/// calculations and selection/email prerequisites are checked first. Only when starting are
		/// network, account status and quota then checked. UltraSafeMAX accounts also need a
		/// passphrase from the keychain or from the user.
		/// </summary>
		[Action("RunBackupBtnClicked:")]
		private async void RunBackupBtnClicked(NSObject sender)
		{
			log.Debug("Debug button clicked");

			// Resigning first responder ends any text editing in progress before the checks read
			// the settings.
			if (View.Window != null)
				View.Window.MakeFirstResponder(null);

			// Only a click on the button itself counts as user-initiated. Scheduled runs get no
			// alerts for an empty selection or a bad address, and they retry instead of alerting
			// when the network is down.
			var isUserInitiated = sender == RunBackupBtn;

			// Gives up silently when calculations do not finish within the wait limit.
			if (!WaitForPendingCalculations())
				return;

			if (!CheckBackupPrerequisites(isUserInitiated))
				return;

			if (cancelBackupSrc == null)
			{
				// this check should be in the Engine, but in Engine we use .Net WebRequest to check internet connection, which is really slow in case there is no internet connection
				// so we use Reachability to check internet connectivity instead
				if (!Native.NetworkStatusMonitor.IsConnected)
				{
					if (isUserInitiated)
						ShowExceptionAlert(new Native.NetworkLostException());
					else
					{
						// in case our lauchched backup could not be performed 'cause of network issue - postpone it
						Console.WriteLine("Cannot perform scheduled backup because there is no network connection. Will retry in 30 seconds.");
						// The previous retry is cancelled first, so repeated failures keep at most
						// one retry pending. The login is passed along so OnSchedulerTriggered can
						// rebuild the message.
						NSObject.CancelPreviousPerformRequest(this);
						PerformSelector(new Selector("onSchedulerTriggered:"), new NSString(UserSession.Instance.AccountInfo.Login), 30.0);
					}
					return;
				}

				string status;
				// CheckActiveStatus returns null when account info cannot be refreshed; only an
				// explicit false stops the run here, so a failed refresh lets the backup continue.
				var isActive = CheckActiveStatus(out status);

				if (isActive == false)
				{
					string accountName = UserSession.Instance.AccountInfo.Login;
					string msg = string.Format(Properties.Resources.FileSelectionViewController_RunBackupBtnClicked_backup_could_not_be_performed_under_this_account, accountName, status);
					ShowAlert(NSAlertStyle.Critical, msg);
					return;
				}

				// Account info was just renewed, so the usage line is refreshed before the quota
				// check uses the same data.
				ShowSpaceUsageNotification(UserSession.Instance.AccountInfo);

				if (IsTotalSizeExceedsAccountSize())
				{
					ShowTotalSizeExceedsAccountSizeAlert();
					return;
				}
			}

			SecureString passphrase = null;

			// A passphrase is needed only to start a run; a click during a run skips this and goes
			// straight to cancellation.
			if (cancelBackupSrc == null)
			{
				if (UserSession.Instance.AccountInfo.SecurityType == SecurityType.UltraSafeMAX)
				{
					if (umaxKeychain == null)
					{
						log.Error("Cannot run backup. UltraSafeMAX Keychain object is not provided");
						return;
					}

					// Keychain access runs off the main thread; null means nothing is stored,
					// which leads to the user prompt below.
					passphrase = await Task.Run(() => umaxKeychain.GetPassphrase());
					if (passphrase == null)
					{
						// we don't have passphrase stored - ask user

						if (umaxInteraction == null)
						{
							log.Error("Cannot run backup. UltraSafeMAX user interaction object is not provided");
							return;
						}

						log.Info("Asking for passphrase.");
						passphrase = await umaxInteraction.AskForPassPhraseAndValidate();
						if (passphrase == null)
						{
							// user did not provide passphrase - nowhere to continue
							log.Info("Passphrase is not provided to run backup.");
							return;
						}

						// cache entered passphrase
						await Task.Run(() => umaxKeychain.SetPassphrase(passphrase));
					}
				}
			}

			// A second click while a run is active lands here and requests cancellation.
			if (cancelBackupSrc != null)
			{
				CancelBackup();
			}
			else
			{
				cancelBackupSrc = new CancellationTokenSource();

				// Cancel may be called from any thread, so the button is disabled and relabelled
				// through the main thread; HandleUIOnBackup restores it when the run ends.
				cancelBackupSrc.Token.Register(() =>
				{
					BeginInvokeOnMainThread(() =>
					{
						RunBackupBtn.Enabled = false;
						RunBackupBtn.Title = Properties.Resources.FileSelectionViewController_RunBackupBtnClicked_Cancelling;
					});
				});

				// Runs that were not user-initiated are flagged as scheduled so monitoring reports
				// them that way.
				PerformBackup(passphrase, !isUserInitiated);
			}
		}
		
		/// <summary>
		/// Shows the over-quota alert as a sheet, unless another sheet is attached or this alert is
		/// already up; the ratio wording is used when a ratio other than 1 is set.
		/// </summary>
		private void ShowTotalSizeExceedsAccountSizeAlert()
		{
			if (View.Window.AttachedSheet != null)
				return;
			if (totalSizeExceedsAccountSizeAlertIsShown)
				return;
			var accountInfo = UserSession.Instance.AccountInfo;
			var accountSize = accountInfo.AccountSize;
			totalSizeExceedsAccountSizeAlertIsShown = true;
			var selectedTotalSize = selectedFilesFolders.TotalSize;
			string msg = string.Empty;
			if (!accountInfo.AccountOverQuotaRatio.HasValue || accountInfo.AccountOverQuotaRatio.Value.IsEquals(1.0))
			{
				msg = string.Format(Properties.Resources.FileSelectionViewController_ShowTotalSizeExceedsAccountSizeAlert, selectedTotalSize.ToSizeString(), accountSize);

			}
			else
			{
				msg = string.Format(Properties.Resources.FileSelectionViewController_ShowTotalSizeExceedsAccountSizeWithRationAlert, selectedTotalSize.ToSizeString(), accountInfo.AccountOverQuotaRatio, accountSize);
			}

			// RunSheetModal blocks until the alert is dismissed, so the flag stays set the whole
			// time the alert is visible.
			ShowExceptionAlert(new Exception(msg));
			totalSizeExceedsAccountSizeAlertIsShown = false;
		}

		/// <summary>
		/// True only when the account has an over-quota ratio, may not upload past its size, and
		/// the selected total exceeds AccountLimit. 120 GB selected against a 110 GB limit returns
		/// true; an account without a ratio returns false.
		/// </summary>
		private bool IsTotalSizeExceedsAccountSize()
		{
			var accountInfo = UserSession.Instance.AccountInfo;
			if (accountInfo == null || selectedFilesFolders == null ||
				!accountInfo.AccountOverQuotaRatio.HasValue || accountInfo.AllowUploadOverAccountSize)
			{
				return false;
			}
			
			var selectedTotalSize = selectedFilesFolders.TotalSize;
			var accountLimit = accountInfo.AccountLimit;
			return selectedTotalSize > accountLimit;
		}

		/// <summary>
		/// An empty selection always blocks a run, with an alert only for user clicks; an invalid
		/// report address blocks only user-initiated runs, so scheduled runs proceed with it.
		/// </summary>
		private bool CheckBackupPrerequisites(bool isUserInitiated)
		{
			log.Debug("Checking backup prerequisites...");

			if (selectedFilesFolders.Count == 0)
			{
				if (isUserInitiated)
					ShowAlert(NSAlertStyle.Warning, Properties.Resources.Nothing_to_backup);

				return false;
			}

			if (
				isUserInitiated &&
				UserSession.Instance.UserConfig.SendEmailReports != EmailReportOptions.DoNotSend &&
				!emailMatch.Matches(UserSession.Instance.UserConfig.SendEmailTo))
			{
				ShowAlert(NSAlertStyle.Warning, Properties.Resources.FileSelectionViewController_ChekcBackupPrerequisites);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Blocks the calling thread, the main thread for button clicks, until folder size
		/// calculations finish or the limit of 60 passes.
		/// </summary>
		private bool WaitForPendingCalculations()
		{
			return selectedFilesFolders.WaitForFolderCalculation(60);
		}

		/// <summary>
		/// Only requests cancellation and requires a non-null cancelBackupSrc; the run ends and its
		/// state is cleared in PerformBackup's continuation.
		/// </summary>
		private void CancelBackup()
		{
			log.Debug("Cancelling backup...");

			cancelBackupSrc.Cancel();
		}

		/// <summary>
		/// Performs backup.
		/// </summary>
		/// <param name="passphrase">User passphrase. In case there is no UltraSafeMAX used it will be null</param>
		/// <param name="scheduled">If set to <c>true</c>, backup is launched by scheduler</param>
		private void PerformBackup(SecureString passphrase, bool scheduled)
		{
			// Session services are read on the main thread before the worker starts, so the worker
			// uses these captured instances.
			var account = UserSession.Instance.AccountInfo;
			var backupServer = UserSession.Instance.BackupServer;
			var infiniscale = UserSession.Instance.InfiniscaleServer;
			var transfer = UserSession.Instance.Restransfer;
			var backupset = UserSession.Instance.Backupset;
			var filter = UserSession.Instance.FileFilter;
			var appDelegate = ((AppDelegate)NSApplication.SharedApplication.Delegate);
			IEncKey encKey;

			// this event is unsubscribed either when we backup process finishes or we close app
			appDelegate.AppClosing += OnAppClosing;

			// A fresh object identifies this run to the progress window, pairing its start and end
			// calls.
			object session = new object();
			// Local copy of the run's source; the continuation may swap it for a fresh uncancelled
			// one in the over-limit case, while the field is cleared separately.
			var cancelSrc = cancelBackupSrc;
			HandleUIOnBackup(session, cancelSrc, true, null);

			// UI elements should be enabled by HandleUIOnBackup(false) method
			if (passphrase == null)
			{
				// Without a passphrase the key comes through the backup server; with one, the
				// passphrase is converted, encrypted and bound to the login in a local key.
				encKey = new RemoteEncKey(backupServer);
			}
			else
			{
				var encryptedPassphrase = passphrase.ToInsecureString().Encrypt();
				encKey = new LocalEncKey(infiniscale, infiniscale.Credentials.Login, encryptedPassphrase);
			}

			// used to update ProgressWindow
			var progressForUI = ProgressWindowController.DefaultProgressWindowController.BackupListener;

			// The statistics share the run's token and serve as state for the one-second timer and
			// for the final summary.
			var fileStatistics = new BackupStatistics(cancelSrc.Token);

			// used for periodic logging (once per second)
			var statisticsTimer = new Timer(PrintStatistics, fileStatistics, 0, 1000);

			// Monitoring gets CancellationToken.None, so it keeps reporting after the run is
			// cancelled; OnBackupCompleted stops it.
			var monitoring = new Monitoring(infiniscale, fileStatistics, CancellationToken.None) { AppInfo = ThisApp.Info, IsScheduled = scheduled};

			BackupEngine backupEngine = null;
			LimitedUpload limit = null;

			// Run backup process on new thread to not blocked rest of application - without it we cannot
			// stop it and block writing to UI elements
			var awaiter = Task.Factory.StartNew(() =>
			{
				// Applies the culture on this worker thread before any localized text is produced
				// here.
				CultureKeeper.ApplyCulture();
				
				// limited progress for check account limit 
				limit = new LimitedUpload(cancelSrc, () => UserSession.Instance.AccountInfo);
				// A run whose LimitedUpload already reports being over the limit stops before the
				// engine is built; the continuation turns the failure into an account-size error.
				if (limit.IsOverlimit)
				{
					throw new AccountSizeExceededException();
				}

				IProtectRepositoryDatabase database = VALSAFEN.Client.Core.DB.DB.ProtectSync();

				var repository = new ProtectRepository(database);

				// The engine, the cleaner and the retention step read the token from the field,
				// which still holds this run's source until the continuation clears it.
				var engine = new BackupEngine(backupServer, transfer, repository, cancelBackupSrc.Token)
				{
					FileFilter = filter,
					ParallelChunksCount = account.ClientThreadsCount,
					FileSystem = new Native.MacDotNetFileSystem(),
				};

				var fileProtector = new FileProtectorMac(backupServer, engine.ExecutorFactory);
				engine.FileProtector = fileProtector;

				backupEngine = engine;

				monitoring.Start(account.AuthToken);

				// Statistics, the limit tracker and the progress window all receive engine events;
				// the continuation removes these subscriptions with UnsubscribeAll.
				engine.Events.Subscribe(fileStatistics);
				engine.Events.Subscribe(limit);
				engine.Events.Subscribe(progressForUI);
				// An unsuccessful MFA state aborts before cleanup or upload; NotAvailable gets the
				// device-not-authorized text and other states get their own description.
				if (!VALSAFEN.Contracts.Infiniscale.Extensions.IsSuccess(account.MfaState))
					throw new MfaAuthException(account.MfaState == MfaAuthStateEnum.NotAvailable
							? Properties.Resources.DeviceIsNotAuthorized
							: account.MfaState.Description(), account.MfaState);
				// Repository cleanup runs before the backup and the retention policy after it, all
				// bound to the same cancellation token.
				new ProtectRepositoryCleaner(UserSession.Instance.RecoverServer, ThisApp.Info, repository, ThisApp.Config.RecoveryBatchSize, cancelBackupSrc.Token).Cleanup();
				engine.Backup(backupset, encKey, UserSession.Instance.AccountInfo.ClientThreadsCount);

				var removeDeletedPolicy = new Policies.FileFolderPolicy.FileFolderRetentionPolicy(UserSession.Instance, database, fileStatistics);
				removeDeletedPolicy.FileEvents.Subscribe(progressForUI);
				// The retention step's subscriptions are removed even if the policy throws, so the
				// progress window is not left attached to it.
				try
				{
					removeDeletedPolicy.ApplyRemoveDeletedPolicy(cancelBackupSrc.Token);
				}
				finally
				{
					removeDeletedPolicy.FileEvents.UnsubscribeAll();
				}
			}, cancelBackupSrc.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).GetAwaiter();

			// notes:
			// GetResult - rethrows exception occurred while awaiting the task
			// 'session' variable is used as lock object in HandleUIOnBackup and OnBackupCompleted methods on the UI side
			awaiter.OnCompleted(() =>
			{
				// TaskAwaiter.OnCompleted resumes on the captured context, so this continuation
				// runs on the main thread. It fires for any outcome, including cancellation before
				// the task started. The timer is disposed first so no late tick overwrites the
				// final print.
				statisticsTimer.Dispose();
				statisticsTimer = null;

				PrintStatistics(fileStatistics);

				// already dealt with - no need to stop.
				appDelegate.AppClosing -= OnAppClosing;

				// BackupEngine.Events delegate indirectly reference: PrintStatistics->UpdateStatistics(parameter not null)->fileStatistics
				// without not explicitly calling UnsubscribeAll event broker releases file statistics not.
				if (backupEngine != null)
					backupEngine.Events.UnsubscribeAll();

				Exception backupException = null;

				try
				{
					// Rethrows the task's exception; a cancelled task surfaces as an
					// OperationCanceledException.
					awaiter.GetResult();
				}
				catch (Exception e)
				{
					// When the limit tracker reports over-limit, any failure, cancellation
					// included, is recorded as an account-size error. The cancelled state is reset
					// and a fresh source replaces cancelSrc, so HandleUIOnBackup reports the run
					// as ended rather than cancelled. A plain cancellation records no error.
					if (limit != null && limit.IsOverlimit)
					{
						fileStatistics.ResetCanceledState();
						cancelSrc = new CancellationTokenSource();
						backupException = new AccountSizeExceededException();
						log.Error(backupException);
					}
					else if (!(e is OperationCanceledException))
					{
						log.Error(e);
						backupException = e;
					}
				}
				finally
				{
					fileStatistics.SetCompleted(backupException);
					HandleUIOnBackup(session, cancelSrc, false, fileStatistics);
					// After this cancelBackupSrc is null, which marks the controller idle for the
					// next click, scheduler message or exit check.
					cancelBackupSrc.Dispose();
					cancelBackupSrc = null;
					OnBackupCompleted(fileStatistics, monitoring);
					// clear 'Last succesfull connect' time.
					ConnectionManager.I.Reset();
				}
			});
		}

		
		/// <summary>
		/// Returns true or false from the refreshed account status, and null when renewal or
		/// reading fails; status carries the status text for the alert and stays empty on failure.
		/// </summary>
		private bool? CheckActiveStatus(out string status)
		{
			bool? isActive = null;
			status = string.Empty;

			try
			{
				UserSession.Instance.RenewAccountInfo();
				status = UserSession.Instance.AccountInfo.AccountStatus.ToString();
				if (UserSession.Instance.AccountInfo.AccountStatus.IsActive())
				{
					isActive = true;
				}
				else
				{
					isActive = false;
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}

			return isActive;
		}

		/// <summary>
		/// Reduces statistics to one error. A failed run returns its own error, and no failed files
		/// returns null. Otherwise a message with the count and a plural suffix: 3 failures pass
		/// "s", 1 passes "".
		/// </summary>
		private Exception GetBackupSessionErrorFromStatistics(IBackupStatistics statistics)
		{
			if (statistics == null)
				return null;

			if (statistics.IsFailed)
				return statistics.Error;

			var failedCount = statistics.FilesFailed.TotalCount;

			if (failedCount == 0)
				return null;

			return new Exception(string.Format(Properties.Resources.FileSelectionViewController_GetBackupSessionErrorFromStatistics_Failed_to_backup, failedCount, ((failedCount == 1) ? "" : "s")));
		}

		/// <summary>
		/// isCancelled is read before posting, so it reflects the source as it was when called. On
		/// start the progress window is shown only if this window is visible, and the button
		/// becomes Cancel. On end the result goes to the progress window and the controls are
		/// restored.
		/// </summary>
		private void HandleUIOnBackup(object session, CancellationTokenSource cancelSrc, bool started, IBackupStatistics statistics)
		{
			var isCancelled = cancelSrc.IsCancellationRequested;

			BeginInvokeOnMainThread(() =>
			{
				if (started)
				{
					if(View.Window != null && View.Window.IsVisible)
						ProgressWindowController.DefaultProgressWindowController.ShowWindow(this);
					ProgressWindowController.DefaultProgressWindowController.BackupSessionWillStart(session, cancelSrc);

					OnBackupStarted();
					RunBackupBtn.Title = Properties.Resources.FileSelectionViewController_HandleUIOnBackup_Cancel_Backup_Btn;
					AddRemoveSegmentedControl.Enabled = false;
				}
				else
				{
					ProgressWindowController.DefaultProgressWindowController.BackupSessionDidEnd(session, isCancelled, statistics);

					OnBackupFinished();
					RunBackupBtn.Title = Properties.Resources.FileSelectionViewController_HandleUIOnBackup_Run_Backup;
					RunBackupBtn.Enabled = true;
					AddRemoveSegmentedControl.Enabled = true;
				}

				// A run cancelled by a logout ends after the session has no account left.
				if (UserSession.Instance.IsLoggedIn)
					ShowSpaceUsageNotification(UserSession.Instance.AccountInfo);
			});
		}
		
		/// <summary>
		/// Runs after each backup, on the main thread. It sends the report email when configured,
		/// shows errors in a visible window and stops monitoring. A windowless scheduled app waits
		/// up to 30 seconds for monitoring and email before quitting. An unsuccessful MFA state
		/// logs the user out last.
		/// </summary>
		private async void OnBackupCompleted(BackupStatistics statistics, Monitoring monitoring)
		{
			if (!UserSession.Instance.IsLoggedIn)
			{
				return;
			}

			var userConfig = UserSession.Instance.UserConfig;
			var accInfo = UserSession.Instance.AccountInfo;
			var infiniscale = UserSession.Instance.InfiniscaleServer;
			Task sendEmailTask = null;

			if (userConfig != null)
			{
				var emails = userConfig.SendEmailTo;
				var option = userConfig.SendEmailReports;
				// A run counts as failed when it failed outright or any file failed;
				// SendOnlyOnErrors sends only then, while SendAfterEveryRun always sends.
				var failedToTransfer = statistics.IsFailed || statistics.TotalFailedCount != 0;

				if (option == EmailReportOptions.SendAfterEveryRun || (option == EmailReportOptions.SendOnlyOnErrors && failedToTransfer))
				{
					log.Info("Going to send email reports now...");
					// The send counts as activity, keeping the spinner and sleep blocker alive
					// until the matching OnBackupFinished further down.
					OnBackupStarted();

					sendEmailTask = Task.Factory.StartNew(() =>
						{
							CultureKeeper.ApplyCulture();

							string templateContent = System.IO.File.ReadAllText(NSBundle.MainBundle.PathForResource("backupReportEmailTemplate", "html"), Encoding.UTF8);
							var reportDoc = new EmailReport(statistics, templateContent)
							{
								Username = accInfo.Login,
								AppName = ThisApp.AppName,
								MachineName = ThisApp.Config.GetComputerName(),
								BackupName = "Online Backup",
								Subject = $"{ThisApp.AppName} Report - {ThisApp.Config.GetComputerName()} - {accInfo.Login}",
								HeaderColor = (NSString)NSBundle.MainBundle.ObjectForInfoDictionary("OB_MAILREPORT_BG_COLOR")
							};
							// GetEmails turns the stored address text into the recipient list for
							// the report.
							infiniscale.SendEmailBackupReport(ThisApp.Config.SendEmailReportsFrom, new EmailMatch().GetEmails(emails), reportDoc, ThisApp.Info, CancellationToken.None);
						});
				}
			}

			// MFA failures get no exception alert because the dedicated MFA message below covers
			// them.
			if (statistics.IsFailed && View.Window.IsVisible)
			{
				if (!(statistics.Error is MfaAuthException))
				{
					ShowExceptionAlert(statistics.Error);
				}
				if (!VALSAFEN.Contracts.Infiniscale.Extensions.IsSuccess(accInfo.MfaState))
				{
					var message = string.Format(Properties.Resources.MFA_authentication_problem,
						accInfo.MfaState.Description());
					ShowAlert(message);
				}
			}
			// Monitoring is stopped only after any alert sheet above is dismissed; its task is
			// awaited only in the windowless path.
			var monitoringTask = monitoring.StopAsync();

			// if there is no visible windows, we should not exit until all processing finished or 30 secs passed
			if (ThisApp.IsScheduledAndNoVisibleWindows)
			{
				var timeout = TimeSpan.FromSeconds(30.0);
				List<Task> pendingTasks = new List<Task>();
				if (monitoringTask != null)
					pendingTasks.Add(monitoringTask);
				if (sendEmailTask != null)
					pendingTasks.Add(sendEmailTask);

				try
				{
					// Waits for both tasks or the timeout, whichever comes first; with no pending
					// tasks WhenAll completes at once, so the app can quit immediately.
					await Task.WhenAny(Task.WhenAll(pendingTasks), Task.Delay(timeout));
				}
				catch (Exception e)
				{
					log.Error(e);
				}

				// exit only if nobody started backup meanwhile and app is still running without windows
				if (cancelBackupSrc == null && ThisApp.IsScheduledAndNoVisibleWindows)
				{
					if (monitoringTask != null && !monitoringTask.IsCompleted)
					{
						log.Warn("Monitoring timed out after {0}", timeout);
					}

					if (sendEmailTask != null && !sendEmailTask.IsCompleted)
					{
						log.Warn("Sending email timed out after {0}", timeout);
					}

					NSApplication.SharedApplication.Terminate(this);
				}
			}

			// Awaiting the send surfaces its exception for logging, then balances the
			// OnBackupStarted call made when the send began.
			if (sendEmailTask != null)
			{
				try
				{
					await sendEmailTask;
				}
				catch (Exception e)
				{
					log.Error(e, "Failed to send backup email reports");
				}

				OnBackupFinished();
			}

			// Logout happens after reports and monitoring are done; the progress window is closed
			// only when the app has visible windows.
			if (!VALSAFEN.Contracts.Infiniscale.Extensions.IsSuccess(accInfo.MfaState))
			{
				UserSession.Instance.Logout();
				if (!ThisApp.IsScheduledAndNoVisibleWindows && ProgressWindowController.DefaultProgressWindowController.Window.IsVisible)
				{
					ProgressWindowController.DefaultProgressWindowController.Window.Close();
				}
			}
		}

		/// <summary>
		/// Reports a schedule being set or removed to monitoring, using a throwaway statistics
		/// object with no cancellation.
		/// </summary>
		private void SendBackupConfiguredEvent(bool scheduled)
		{
			var statistics = new BackupStatistics(CancellationToken.None);
			var infiniscale = UserSession.Instance.InfiniscaleServer;
			var accInfo = UserSession.Instance.AccountInfo;
			var monitoring = new Monitoring(infiniscale, statistics, CancellationToken.None) { IsScheduled = scheduled, AppInfo = ThisApp.Info };
			monitoring.BackupConfigured(accInfo.AuthToken);
		}

		/// <summary>
		/// Shows the humanized exception text as a critical sheet; RunSheetModal blocks until the
		/// user dismisses it.
		/// </summary>
		private void ShowExceptionAlert(Exception exception)
		{
			using (var alert = new NSAlert { AlertStyle = NSAlertStyle.Critical })
			{
				alert.MessageText = ExceptionHumanizer.Instance.Humanize(exception);

				alert.RunSheetModal(View.Window);
			}
		}

		/// <summary>
		/// Empty messages are ignored, so callers may pass formatting results without checking them
		/// first.
		/// </summary>
		void ShowAlert(string message)
		{
			if (string.IsNullOrEmpty(message))
			{
				return;
			}

			using (var alert = new NSAlert { AlertStyle = NSAlertStyle.Critical })
			{
				alert.MessageText = message;
				alert.RunSheetModal(View.Window);
			}
		}

		/// <summary>
		/// The timer callback runs on a pool thread; posting through the captured context moves the
		/// label update to the UI thread, and the cast selects the typed overload.
		/// </summary>
		void PrintStatistics(object state)
		{
			syncContext.Post(o =>
			{
				PrintStatistics((BackupStatistics)o);
			}, state);
		}

		/// <summary>
		/// Fills the transferred-count line and the secondary line. With 10 unchanged, 2 skipped
		/// and 1 failed, the secondary line holds the unchanged text, then ", " and the skipped
		/// text, then the failed text. The failed text's resource depends on whether the line
		/// already has text.
		/// </summary>
		void PrintStatistics(BackupStatistics statistics)
		{
			var labelText = new StringBuilder();
			var unsuccessLabelText = new StringBuilder();

			labelText.AppendFormat(Properties.Resources.FileSelectionViewController_Uploaded_file_size, statistics.TotalTransferedCount, statistics.TotalTransferedUncompressedSize.ToSizeString());
			unsuccessLabelText.AppendFormat(Properties.Resources.FileSelectionViewController_Files_unchanged, statistics.TotalUnchangedCount);
			if (statistics.TotalSkippedCount > 0)
			{
				unsuccessLabelText.Append(", ");
				unsuccessLabelText.AppendFormat(Properties.Resources.FileSelectionViewController_PrintStatistics_Skipped_item, statistics.TotalSkippedCount);
			}
			if (statistics.TotalFailedCount > 0)
			{
				unsuccessLabelText.AppendFormat(unsuccessLabelText.Length > 0 ? 
					Properties.Resources.FileSelectionViewController_PrintStatistics_failed_item : 
					Properties.Resources.FileSelectionViewController_PrintStatistics_Failed_item_1, statistics.TotalFailedCount);
			}

			SetValueHelper.SetStringValue(CounterLabel, labelText.ToString());
			SetValueHelper.SetStringValue(UnsuccessNotificationLabel, unsuccessLabelText.ToString());
		}

		private void ShowAlert(NSAlertStyle style, string message)
		{
			using (var alert = new NSAlert { AlertStyle = style })
			{
				alert.MessageText = message;
				alert.RunSheetModal(View.Window);
			}
		}

		/// <summary>
		/// Remove is enabled only while a row is selected; SelectedRow is -1 when none is.
		/// </summary>
		private void OnSelectionChanged()
		{
			if (FilesFoldersTableView.SelectedRow == -1)
			{
				AddRemoveSegmentedControl.SetEnabled(false, RemoveSegmentIndex);
			}
			else
			{
				AddRemoveSegmentedControl.SetEnabled(true, RemoveSegmentIndex);
			}

		}

		/// <summary>
		/// Container events can arrive on worker threads, so the reload is posted to the main
		/// thread.
		/// </summary>
		private void DataUpdatedHandler()
		{
			BeginInvokeOnMainThread(() =>
			{
				FilesFoldersTableView.ReloadData();
			});
		}

		/// <summary>
		/// After a size change, the total is refreshed and only column 1 is reloaded for all rows.
		/// If the selection is now over quota, any active run is cancelled and the alert shown.
		/// </summary>
		private void DataSizeUpdatedHandler()
		{
			BeginInvokeOnMainThread(() =>
			{
				UpdateBackupsetSizeLabel();
				FilesFoldersTableView.ReloadData(NSIndexSet.FromNSRange(new NSRange(0, FilesFoldersTableView.RowCount)), NSIndexSet.FromIndex(1));
				if (IsTotalSizeExceedsAccountSize())
				{
					if (cancelBackupSrc != null)
					{
						cancelBackupSrc.Cancel();
					}
					ShowTotalSizeExceedsAccountSizeAlert();
				}
			});
		}

		/// <summary>
		/// A negative total means the sizes are not known, so the label is hidden rather than
		/// showing a wrong figure.
		/// </summary>
		private void UpdateBackupsetSizeLabel()
		{
			var totalSize = selectedFilesFolders.TotalSize;
			var sizeValid = totalSize >= 0;

			if (!sizeValid)
			{
				BackupsetSizeLabel.Hidden = true;
				return;
			}

			SetValueHelper.SetStringValue(BackupsetSizeLabel, String.Format(Properties.Resources.FileSelectionView_selected_size, totalSize.ToSizeString()));
			BackupsetSizeLabel.Hidden = false;
		}

		/// <summary>
		/// Adds one chosen file or folder. A rejection from TryAddAsync is shown as a sheet with
		/// its error text. An accepted item may return a size-calculation task, and Run Backup
		/// stays disabled until every such task ends. Two quick adds raise the counter to 2, so the
		/// button returns after both finish.
		/// </summary>
		private void AddFileFolder()
		{
			var selectedFilePath = string.Empty;

			using (var dialog = NSOpenPanel.OpenPanel)
			{
				dialog.Title = Properties.Resources.Select_file_or_folder;
				dialog.ShowsResizeIndicator = true;
				dialog.CanChooseDirectories = true;
				dialog.CanChooseFiles = true;
				dialog.CanCreateDirectories = false;
				dialog.AllowsMultipleSelection = false;
				dialog.Prompt = Properties.Resources.FileSelector_OpenPanel_Add;

				if (dialog.RunModal() == (int)NSModalResponse.Cancel)
				{
					return;
				}

				if (dialog.Url != null)
				{
					selectedFilePath = (dialog.Url).Path;
				}

				if (String.IsNullOrWhiteSpace(selectedFilePath))
				{
					return;
				}

				string error;
				Task task;
				if (!selectedFilesFolders.TryAddAsync(selectedFilePath, out error, out task))
				{
					// The open panel is ordered out first, so the alert sheet attaches to the
					// window without the panel in front.
					dialog.OrderOut(this);
					using (var alert = new NSAlert { AlertStyle = NSAlertStyle.Informational })
					{
						alert.MessageText = error;
						alert.RunSheetModal(View.Window);
						return;
					}
				}

				if (task == null)
				{
					return;
				}

				// The increment is posted to the main queue before the continuation is attached,
				// so it is queued ahead of the decrement, which is posted the same way.
				BeginInvokeOnMainThread(() =>
				{
					lock (runBackupBtnSync)
					{
						++numberOfSizeCalculationTasks;
						if (numberOfSizeCalculationTasks > 0)
						{
							RunBackupBtn.Enabled = false;
						}
					}
				});

				task.ContinueWith((t) =>
				{
					BeginInvokeOnMainThread(() =>
					{
						lock (runBackupBtnSync)
						{
							--numberOfSizeCalculationTasks;
							if (numberOfSizeCalculationTasks <= 0)
							{
								RunBackupBtn.Enabled = true;
							}
						}
					});
				});
			}
		}

		/// <summary>
		/// Removes the selected row from the container and reloads the table; with no selection
		/// nothing happens.
		/// </summary>
		private void RemoveFileFolder()
		{
			var row = FilesFoldersTableView.SelectedRow;
			if (row == -1)
			{
				return;
			}

			selectedFilesFolders.RemoveAt((int)row);
			FilesFoldersTableView.ReloadData();
		}

		/// <summary>
		/// Subscribed for each run in PerformBackup. It does nothing if closing was already
		/// cancelled or no run is active. Otherwise it asks the user: No keeps the app open, and
		/// Yes requests cancellation and lets closing proceed.
		/// </summary>
		private void OnAppClosing(AppClosingEventArgs eventArgs)
		{

			if (eventArgs.Cancel)
			{
				return;
			}

			if (cancelBackupSrc == null)
				return;

			using (var alert = new NSAlert { AlertStyle = NSAlertStyle.Critical })
			{
				alert.MessageText = Properties.Resources.FileSelectionViewController_OnAppClosing_Attention_backup_is_in_progress;
				alert.InformativeText = string.Format(Properties.Resources.FileSelectionViewController_OnAppClosing_Would_you_like_to_stop_backup, eventArgs.CloseType.ToLocalizedString());
				alert.AddButton(Properties.Resources.FileSelectionViewController_OnAppClosing_No);
				alert.AddButton(Properties.Resources.FileSelectionViewController_OnAppClosing_Yes);
				var result = (NSAlertButtonReturn)(int)alert.RunModal();

				// No was added first, so First means the user keeps the backup running and the
				// close is cancelled.
				if (result == NSAlertButtonReturn.First)
				{
					eventArgs.Cancel = true;
					return;
				}
				else if (result == NSAlertButtonReturn.Second)
				{
					CancelBackup();
				}
			}
		}
		
		[Action("ScheduleClicked:")]
		private void ScheduleClicked(NSObject sender)
		{
			scheduleWinCtrl.ShowWindowAsSheet(View.Window);
		}

		/// <summary>
		/// Saves the trimmed address to the config on every edit and refreshes the hint below the
		/// field.
		/// </summary>
		[Action("EmailsBoxChanged:")]
		private void EmailsBoxChanged(NSObject sender)
		{
			var sendEmailTo = ((NSTextField)sender).StringValue.Trim();
			UserSession.Instance.UserConfig.SendEmailTo = sendEmailTo;
			ReloadEmailReportBottomLabel();
		}

		/// <summary>
		/// The popup index is cast straight to the option enum, so item order must match the enum
		/// values. Turning reports off clears the field only when it holds text that fails the
		/// Matches check.
		/// </summary>
		[Action("EmailSendOptionChanged:")]
		private void EmailSendOptionChanged(NSObject sender)
		{
			var selectedIndex = ((NSPopUpButton)sender).IndexOfSelectedItem;
			var reportOption = (EmailReportOptions)(byte)selectedIndex;
			UserSession.Instance.UserConfig.SendEmailReports = reportOption;
			var emailsEnabled = reportOption != EmailReportOptions.DoNotSend;
			EmailsBox.Enabled = emailsEnabled;
			if (!emailsEnabled)
			{
				var emails = EmailsBox.StringValue;
				if (!string.IsNullOrWhiteSpace(emails) && !emailMatch.Matches(emails))
				{
					EmailsBox.StringValue = "";
				}
			}
			ReloadEmailReportBottomLabel();
		}
		

		/// <summary>
		/// The disclosure button shows or hides the secondary statistics line to match its state.
		/// </summary>
		[Action("MoreInfoClicked:")]
		private void MoreInfoClicked(NSObject sender)
		{
			if (MoreInfoDisclosure.State == NSCellStateValue.On)
			{
				UnsuccessNotificationLabel.Hidden = false;
			}
			if (MoreInfoDisclosure.State == NSCellStateValue.Off)
			{
				UnsuccessNotificationLabel.Hidden = true;
			}
		}

		#region Retention Policy (Clean up)
		/// <summary>
		/// Loads the checkbox and day count from the config into the text field and stepper; the
		/// day controls are enabled only when the checkbox is on.
		/// </summary>
		private void LoadRetentionPolicySettings()
		{
			var userConfig = UserSession.Instance.UserConfig;
			var isChecked = userConfig.FileFolderRemoveDeletedEnabled;
			
			RetentionPolicyEnabledCheckBox.State = isChecked ? NSCellStateValue.On : NSCellStateValue.Off;
			
			int deleteDays = userConfig.RemoveDeletedFilesAfterDays;
			RetentionPolicyDaysText.StringValue = deleteDays.ToString();
			RetentionPolicyDaysStepper.IntValue = deleteDays;
			
			SetRetentionPolicyDaysEnabled(isChecked);
		}
		
		
		/// <summary>
		/// Clicking the title text toggles the checkbox as a click on the box would, then saves the
		/// flag.
		/// </summary>
		[Action("RetentionPolicyCheckBoxTitleClicked:")]
		private void RetentionPolicyCheckBoxTitleClicked(NSTextField sender)
		{
			RetentionPolicyEnabledCheckBox.State = RetentionPolicyEnabledCheckBox.State == NSCellStateValue.On ? NSCellStateValue.Off:  NSCellStateValue.On;
			var enabled = RetentionPolicyEnabledCheckBox.State == NSCellStateValue.On;
			SetRetentionPolicyDaysEnabled(enabled);
			UserSession.Instance.UserConfig.FileFolderRemoveDeletedEnabled = enabled;
		}

		[Action("RetPolicyOnOffClicked:")]
		private void RetPolicyOnOffClicked(NSButton sender)
		{
			var enabled = RetentionPolicyEnabledCheckBox.State == NSCellStateValue.On;
			SetRetentionPolicyDaysEnabled(enabled);
			UserSession.Instance.UserConfig.FileFolderRemoveDeletedEnabled = enabled;
		}

		private void SetRetentionPolicyDaysEnabled(bool enabled)
		{
			RetentionPolicyDaysText.Enabled = enabled;
			RetentionPolicyDaysStepper.Enabled = enabled;
		}

		/// <summary>
		/// Out-of-range typed values are replaced with the stepper's current value, and valid ones
		/// are copied to the stepper. Typing 0 restores the previous count; typing 30 sets both
		/// controls to 30.
		/// </summary>
		[Action("RetPolicyDaysTextChanged:")]
		private void RetPolicyDaysTextChanged(NSTextField sender)
		{
			int newDays = sender.IntValue;
			if (newDays < RetentionPolicyDaysMin || newDays > RetentionPolicyDaysMax)
			{
				// invalid value
				newDays = RetentionPolicyDaysText.IntValue = RetentionPolicyDaysStepper.IntValue;
			}
			else
			{
				// valid value - copy it to stepper
				RetentionPolicyDaysStepper.IntValue = newDays;
			}

			SetRetentionPolicyDays(newDays);
		}

		/// <summary>
		/// Out-of-range values fall back to 1 in both controls. The count is saved only while the
		/// checkbox is on; with it off, the shown value is not stored.
		/// </summary>
		private void SetRetentionPolicyDays(int days)
		{
			if (days < RetentionPolicyDaysMin || days > RetentionPolicyDaysMax)
			{
				// default value
				days = RetentionPolicyDaysText.IntValue = RetentionPolicyDaysStepper.IntValue = 1;
			}

			if (RetentionPolicyEnabledCheckBox.State != NSCellStateValue.On)
			{
				return;
			}

			var userConfig = UserSession.Instance.UserConfig;

			userConfig.FileFolderRemoveDeletedEnabled = true;
			userConfig.RemoveDeletedFilesAfterDays = days;
		}
		#endregion

		#region Outlets

		[Outlet]
		private NSSegmentedControl AddRemoveSegmentedControl { get; set; }

		[Outlet]
		private NSTextField BackupsetSizeLabel { get; set; }

		[Outlet]
		private NSTextField CounterLabel { get; set; }

		[Outlet]
		private NSTextField emailReportBottomLabel { get; set; }

		[Outlet]
		private NSTextField EmailsBox { get; set; }

		[Outlet]
		private NSPopUpButton EmailSendOption { get; set; }

		[Outlet]
		private NSTableView FilesFoldersTableView { get; set; }

		[Outlet]
		private NSButton MoreInfoDisclosure { get; set; }

		[Outlet]
		private NSProgressIndicator ProgressIndicator { get; set; }

		[Outlet]
		private NSTextField RetentionPolicyCheckBoxTitle { get; set; }

		[Outlet]
		private NSStepper RetentionPolicyDaysStepper { get; set; }

		[Outlet]
		private NSTextField RetentionPolicyDaysText { get; set; }

		[Outlet]
		private NSButton RetentionPolicyEnabledCheckBox { get; set; }

		[Outlet]
		private NSButton RunBackupBtn { get; set; }

		[Outlet]
		private NSClickableURLTextField TrialNotificationLabel { get; set; }

		[Outlet]
		private NSTextField UnsuccessNotificationLabel { get; set; }

		[Outlet]
		private NSTextField UsageNotificationLabel { get; set; }

		[Outlet]
		private NSTextField WhenScheduledLabel { get; set; }

		/// <summary>
		/// Disposes each outlet that is set and clears its reference, so a second call does
		/// nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (AddRemoveSegmentedControl != null)
			{
				AddRemoveSegmentedControl.Dispose();
				AddRemoveSegmentedControl = null;
			}

			if (BackupsetSizeLabel != null)
			{
				BackupsetSizeLabel.Dispose();
				BackupsetSizeLabel = null;
			}

			if (CounterLabel != null)
			{
				CounterLabel.Dispose();
				CounterLabel = null;
			}

			if (emailReportBottomLabel != null)
			{
				emailReportBottomLabel.Dispose();
				emailReportBottomLabel = null;
			}

			if (EmailsBox != null)
			{
				EmailsBox.Dispose();
				EmailsBox = null;
			}

			if (EmailSendOption != null)
			{
				EmailSendOption.Dispose();
				EmailSendOption = null;
			}

			if (FilesFoldersTableView != null)
			{
				FilesFoldersTableView.Dispose();
				FilesFoldersTableView = null;
			}

			if (MoreInfoDisclosure != null)
			{
				MoreInfoDisclosure.Dispose();
				MoreInfoDisclosure = null;
			}

			if (ProgressIndicator != null)
			{
				ProgressIndicator.Dispose();
				ProgressIndicator = null;
			}

			if (RetentionPolicyDaysStepper != null)
			{
				RetentionPolicyDaysStepper.Dispose();
				RetentionPolicyDaysStepper = null;
			}

			if (RetentionPolicyDaysText != null)
			{
				RetentionPolicyDaysText.Dispose();
				RetentionPolicyDaysText = null;
			}

			if (RetentionPolicyEnabledCheckBox != null)
			{
				RetentionPolicyEnabledCheckBox.Dispose();
				RetentionPolicyEnabledCheckBox = null;
			}

			if (RunBackupBtn != null)
			{
				RunBackupBtn.Dispose();
				RunBackupBtn = null;
			}

			if (TrialNotificationLabel != null)
			{
				TrialNotificationLabel.Dispose();
				TrialNotificationLabel = null;
			}

			if (UnsuccessNotificationLabel != null)
			{
				UnsuccessNotificationLabel.Dispose();
				UnsuccessNotificationLabel = null;
			}

			if (UsageNotificationLabel != null)
			{
				UsageNotificationLabel.Dispose();
				UsageNotificationLabel = null;
			}

			if (WhenScheduledLabel != null)
			{
				WhenScheduledLabel.Dispose();
				WhenScheduledLabel = null;
			}

			if (RetentionPolicyCheckBoxTitle != null)
			{
				RetentionPolicyCheckBoxTitle.Dispose();
				RetentionPolicyCheckBoxTitle = null;
			}
		}

		#endregion
	}
}
