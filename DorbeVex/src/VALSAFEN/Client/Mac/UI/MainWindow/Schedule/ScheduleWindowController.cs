/*
 * Lets the user view and edit the backup job's schedule in a sheet by mapping one CalendarTrigger
 * to one of five layouts (interval, hourly, daily, weekly, monthly) or to no schedule. RefreshUI
 * reads the scheduler's current trigger and fills the matching controls when the window loads and
 * again each time the sheet ends. DisplaySettings shows only the box for the chosen type. On OK,
 * SaveScheduler picks a Create method by the type popup's index, stores or deletes the job through
 * the scheduler, and raises SchedulerSettingsChanged with the new trigger or null. The integer
 * constants are item indexes in the popups, so they must follow the popup's item order.
 */
using Operations.Logger;
using VALSAFEN.Client.Core.Schedule;
using DorbeVex.Client.Mac;
using DorbeVex.Client.Mac.Misc;
using System;
using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac.UI.MainWindow.Schedule
{
	[Register ("ScheduleWindowController")]
	public class ScheduleWindowController : NSLocalizableWindowController
	{
		#region Fields
		
		private ILog _log = Context.I.LogManager.GetLog<ScheduleWindowController>();
		/// <summary>
		/// Only the IJobScheduler constructor sets this; with any other constructor it stays null
		/// and RefreshUI returns without touching the controls.
		/// </summary>
		private IJobScheduler scheduler;
		
		// Schedule type
		private const int off = 0;
		/// <summary>
		/// These values are compared with ScheduleTypePopup.IndexOfSelectedItem and passed to
		/// SelectItem, so index 0 must be the "off" item and the rest must follow in this order.
		/// </summary>
		private const int repeatInterval =1;
		private const int everyHour = 2;
		private const int everyDay = 3;
		private const int dayOfWeek = 4;
		private const int dayOfMonth = 5;

		// Repeat interval combo box options
		private const int repeatIntervalSecondsIdx = -1;
		/// <summary>
		/// Indexes into RepeatIntervalPopup; CreateIntervalJob multiplies by 60 for the minutes
		/// item and 3600 for the hours item, and any other index leaves the value in seconds.
		/// </summary>
		private const int repeatIntervalMinutesIdx = 0;
		private const int repeatIntervalHoursIdx = 1;
		
		private const string SheetDidEndSelectorName = "sheetDidEnd:returnCode:contextInfo:";
			
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Starts with an empty handler so Invoke in SaveScheduler works even when nobody has
		/// subscribed.
		/// </summary>
		public event Action<CalendarTrigger> SchedulerSettingsChanged = delegate {};
		
		public ScheduleWindowController(IntPtr handle) : base (handle)
		{
			Initialize();
		}
		
		[Export("initWithCoder:")]
		public ScheduleWindowController(NSCoder coder) : base (coder)
		{
			Initialize();
		}
		
		public ScheduleWindowController() : base ("ScheduleWindow")
		{
			Initialize();
		}

		public ScheduleWindowController(IJobScheduler scheduler) : base ("ScheduleWindow")
		{
			this.scheduler = scheduler;
			Initialize();
		}
		
		private void Initialize()
		{
		}
		
		#endregion
				
		#region Properties
		
		new public ScheduleWindow Window
		{
			// Casts the base window to the registered ScheduleWindow type; this throws if the
			// loaded window is of another class.
			get { return (ScheduleWindow) base.Window; }
		}
		
		#endregion
		
		#region NSWindowController
		
		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();
			// Runs after the nib's outlets are connected, since RefreshUI writes to them.
			RefreshUI ();
		}
		
		#endregion
	
		#region Privates
		
		private void RefreshUI()
		{
			if (scheduler == null) {
				return;
			}
			
			// Every picker is set to now first, so the time pickers show the current time when
			// there is no trigger or when the trigger's branch does not set them.
			DateTime currentDateTime = DateTime.Now;
			WeeklyTimePicker.SetDateValue (currentDateTime);
			DayOfMonthTime.SetDateValue (currentDateTime);

			// Clear Schedule
			var trigger = scheduler.GetBackupJob ();
			// No stored job selects item 0 ("off") and leaves the other controls as they are.
			if (trigger == null) {
				ScheduleTypePopup.SelectItem (off);
				return;
			}

			// Set Schedule UI
			if (trigger.HasDay) {
				ScheduleTypePopup.SelectItem (dayOfMonth);
				DisplaySettings (dayOfMonth);
				// Only the time part matters, since CreateMonthlyJob reads back just Hour and
				// Minute; today's date is used as a carrier.
				var dt = new DateTime (currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, trigger.Hour, trigger.Minute, 0);
				DayOfMonthTime.SetDateValue (dt);
				// Popup items are zero-based while days start at 1, so day 1 selects item 0 and
				// day 15 selects item 14.
				DayOfMonthPopup.SelectItem (trigger.Day - 1);
			} else if (trigger.HasWeekday) {
				ScheduleTypePopup.SelectItem (dayOfWeek);
				DisplaySettings (dayOfWeek);
				var dt = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, trigger.Hour, trigger.Minute, 0);
				WeeklyTimePicker.SetDateValue (dt);

				var weekday = trigger.Weekday;
				// Weekday is tested as flags, so one trigger can tick several boxes, for example
				// Monday and Friday together.
				WeeklySunday.State = weekday.HasFlag (Weekday.Sunday) ? NSCellStateValue.On : NSCellStateValue.Off;
				WeeklyMonday.State = weekday.HasFlag (Weekday.Monday) ? NSCellStateValue.On : NSCellStateValue.Off;
				WeeklyTuesday.State = weekday.HasFlag (Weekday.Tuesday) ? NSCellStateValue.On : NSCellStateValue.Off;
				WeeklyWednesday.State = weekday.HasFlag (Weekday.Wednesday) ? NSCellStateValue.On : NSCellStateValue.Off;
				WeeklyThursday.State = weekday.HasFlag (Weekday.Thursday) ? NSCellStateValue.On : NSCellStateValue.Off;
				WeeklyFriday.State = weekday.HasFlag (Weekday.Friday) ? NSCellStateValue.On : NSCellStateValue.Off;
				WeeklySaturday.State = weekday.HasFlag (Weekday.Saturday) ? NSCellStateValue.On : NSCellStateValue.Off;
			} else if (trigger.HasHour) {
				ScheduleTypePopup.SelectItem (everyDay);
				DisplaySettings (everyDay);
				var dt = new DateTime (currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, trigger.Hour, trigger.Minute, 0);
				EveryDayTime.SetDateValue (dt);
			} else if (trigger.HasMinute) {
				ScheduleTypePopup.SelectItem (everyHour);
				DisplaySettings (everyHour);
				EveryHourOnMinute.ObjectValue = new NSNumber (trigger.Minute);
			} else if(trigger.HasSeconds) {
				ScheduleTypePopup.SelectItem (repeatInterval);
				DisplaySettings (repeatInterval);
				var ts = TimeSpan.FromSeconds (trigger.Seconds);
				// Chooses the largest unit that divides the interval exactly: 7200 s shows as 2
				// hours, 600 s as 10 minutes, while 5400 s (1 h 30 min) fails both tests because
				// of its Minutes and Hours parts and shows as 5400 seconds.
				if(ts.TotalHours > 0 && ts.Minutes==0 && ts.Seconds==0) {
					RepeatIntervalPopup.SelectItem (repeatIntervalHoursIdx);
					RepeatIntervalValue.ObjectValue = new NSNumber ((int)ts.TotalHours);
				} else if(ts.TotalMinutes > 0 && ts.Hours==0 && ts.Seconds==0) {
					RepeatIntervalPopup.SelectItem (repeatIntervalMinutesIdx);
					RepeatIntervalValue.ObjectValue = new NSNumber((int)ts.TotalMinutes);
				} else {
					RepeatIntervalPopup.SelectItem (repeatIntervalSecondsIdx);
					RepeatIntervalValue.ObjectValue = new NSNumber(ts.TotalSeconds);
				}
		 	}
		}
		
		/// <summary>
		/// Clamps the minute field to 0–59 (75 becomes 59, -3 becomes 0) and copies the result to
		/// the stepper so the two controls agree.
		/// </summary>
		private void SetValidMinutesWithinHour()
		{
			int minutes = EveryHourOnMinute.IntValue;
			if (minutes < 0) {
				minutes = 0;
				EveryHourOnMinute.IntValue = minutes;
			} else if (minutes > 59) {
				minutes = 59;
				EveryHourOnMinute.IntValue = minutes;
			}
			StepperEveryHour.IntValue = minutes;
		}
		
		private void SaveScheduler()
		{
			// Index 0 ("off") and any index not listed below leave trigger null.
			nint scheduleType = ScheduleTypePopup.IndexOfSelectedItem;

			CalendarTrigger trigger = null;
			if (scheduleType == repeatInterval) {
				trigger = CreateIntervalJob ();
			} else if (scheduleType == everyHour) {
				trigger = CreateHourlyJob ();
			} else if (scheduleType == everyDay) {
				trigger = CreateDailyJob ();
			} else if (scheduleType == dayOfWeek) {
				trigger = CreateWeeklyJob ();
			} else if (scheduleType == dayOfMonth) {
				trigger = CreateMonthlyJob ();
			}

			// A null trigger also comes from CreateIntervalJob when the value field is empty or
			// not a number, so saving then deletes the existing job rather than keeping it.
			if (trigger == null) {
				scheduler.DeleteBackupJob ();
				SchedulerSettingsChanged.Invoke (null);
			} else {
				// The event is raised only after the scheduler call returns; if the scheduler
				// throws, subscribers are not notified and OKClicked logs the error.
				scheduler.SetBackupJob (trigger);
				SchedulerSettingsChanged.Invoke (trigger);
			}
		}

		private CalendarTrigger CreateIntervalJob()
		{
			var value = RepeatIntervalValue.ObjectValue;
			if(value == null) return null;

			var number = value as NSNumber;
			if(number == null) return null;

			// The field holds a count of the unit chosen in RepeatIntervalPopup; it is converted
			// to seconds here, e.g. 3 with the hours item gives 10800.
			int interval = number.Int32Value;
			nint index = RepeatIntervalPopup.IndexOfSelectedItem;
			if (index == repeatIntervalMinutesIdx) 
			{
				interval *= 60;
			}
			else if (index == repeatIntervalHoursIdx) 
			{
				interval *= 3600;
			}

			return CalendarTrigger.WithInterval (interval);
		}

		private CalendarTrigger CreateHourlyJob()
		{
			// Clamping first guarantees the minute passed to the trigger lies in 0–59 even if the
			// field was edited without triggering its action.
			SetValidMinutesWithinHour ();

			int minute = EveryHourOnMinute.IntValue;
			// Only the minute is given; the other numeric fields get -1 and no weekday, which
			// RefreshUI reads back through HasMinute.
			return CalendarTrigger.Every (minute, -1, -1, -1, Weekday.None);
		}

		private CalendarTrigger CreateDailyJob()
		{
			var dt = EveryDayTime.DateValue.ToDateTime ();
			// The picker's date is ignored; only its hour and minute go into the trigger.
			return CalendarTrigger.Every (dt.Minute, dt.Hour, -1, -1, Weekday.None);
		}

		private CalendarTrigger CreateWeeklyJob()
		{
			// Each ticked box ORs its flag in, so ticking none passes Weekday.None.
			Weekday weekday = Weekday.None;
			if (WeeklySunday.State == NSCellStateValue.On) { weekday |= Weekday.Sunday; }
			if (WeeklyMonday.State == NSCellStateValue.On) { weekday |= Weekday.Monday; }
			if (WeeklyTuesday.State == NSCellStateValue.On) { weekday |= Weekday.Tuesday; }
			if (WeeklyWednesday.State == NSCellStateValue.On) { weekday |= Weekday.Wednesday; }
			if (WeeklyThursday.State == NSCellStateValue.On) { weekday |= Weekday.Thursday; }
			if (WeeklyFriday.State == NSCellStateValue.On) { weekday |= Weekday.Friday; }
			if (WeeklySaturday.State == NSCellStateValue.On) { weekday |= Weekday.Saturday; }

			var dt = WeeklyTimePicker.DateValue.ToDateTime ();
			return CalendarTrigger.Every (dt.Minute, dt.Hour, -1, -1, weekday);
		}

		private CalendarTrigger CreateMonthlyJob()
		{
			var dt = DayOfMonthTime.DateValue.ToDateTime ();
			// The day is parsed from the selected item's title rather than its index; a title that
			// is not a number makes Convert.ToInt32 throw, which OKClicked catches and logs while
			// leaving the sheet open.
			int dayOfMonth = Convert.ToInt32 (DayOfMonthPopup.SelectedCell.Title);
			return CalendarTrigger.Every (dt.Minute, dt.Hour, dayOfMonth, -1, Weekday.None);
		}
	
		/// <summary>
		/// Hides every settings box except the one for the given type; index 0 hides them all, and
		/// an index outside 0–5 changes nothing.
		/// </summary>
		private void DisplaySettings(nint scheduleType)
		{
			if (scheduleType == off) {
				RepeatInterval.Hidden = true;
				EveryHour.Hidden = true;
				EveryDay.Hidden = true;
				DayOfWeek.Hidden = true;
				DayOfMonth.Hidden = true;
			} else if (scheduleType == repeatInterval) {
				EveryHour.Hidden = true;
				EveryDay.Hidden = true;
				DayOfWeek.Hidden = true;
				DayOfMonth.Hidden = true;
				RepeatInterval.Hidden = false;
			} else if (scheduleType == everyHour) {
				RepeatInterval.Hidden = true;
				EveryDay.Hidden = true;
				DayOfWeek.Hidden = true;
				DayOfMonth.Hidden = true;
				EveryHour.Hidden = false;
			} else if (scheduleType == everyDay) {
				RepeatInterval.Hidden = true;
				EveryHour.Hidden = true;
				DayOfWeek.Hidden = true;
				DayOfMonth.Hidden = true;
				EveryDay.Hidden = false;
			} else if (scheduleType == dayOfWeek) {
				RepeatInterval.Hidden = true;
				EveryHour.Hidden = true;
				EveryDay.Hidden = true;
				DayOfMonth.Hidden = true;
				DayOfWeek.Hidden = false;
			} else if (scheduleType == dayOfMonth) {
				RepeatInterval.Hidden = true;
				EveryHour.Hidden = true;
				EveryDay.Hidden = true;
				DayOfWeek.Hidden = true;
				DayOfMonth.Hidden = false;
			}
	
		}

		public void ShowWindowAsSheet(NSWindow parent)
		{
			// AppKit calls HandleSheetDidEnd through the selector named by SheetDidEndSelectorName
			// after EndSheet is called for this window.
			NSApplication.SharedApplication.BeginSheet(Window, parent, this, new ObjCRuntime.Selector(SheetDidEndSelectorName), IntPtr.Zero);
		}

		// DidEnd needs to be called by the caller
		[Export (SheetDidEndSelectorName)]
		void HandleSheetDidEnd (NSWindow sheet, nint returnCode, IntPtr context)
		{
			// After hiding the sheet, RefreshUI reloads the controls from the scheduler, so edits
			// not saved with OK are discarded before the next showing.
			Window.OrderOut(this);
			RefreshUI();
		}
		
		#endregion
		
		#region Outlets
		
		[Outlet]
		AppKit.NSBox DayOfMonth { get; set; }

		[Outlet]
		AppKit.NSPopUpButton DayOfMonthPopup { get; set; }

		[Outlet]
		AppKit.NSDatePicker DayOfMonthTime { get; set; }

		[Outlet]
		AppKit.NSBox DayOfWeek { get; set; }

		[Outlet]
		AppKit.NSBox EveryDay { get; set; }

		[Outlet]
		AppKit.NSDatePicker EveryDayTime { get; set; }

		[Outlet]
		AppKit.NSBox EveryHour { get; set; }

		[Outlet]
		AppKit.NSTextField EveryHourOnMinute { get; set; }

		[Outlet]
		AppKit.NSBox RepeatInterval { get; set; }

		[Outlet]
		AppKit.NSPopUpButton RepeatIntervalPopup { get; set; }

		[Outlet]
		AppKit.NSTextField RepeatIntervalValue { get; set; }

		[Outlet]
		AppKit.NSPopUpButton ScheduleTypePopup { get; set; }

		[Outlet]
		AppKit.NSStepper StepperEveryHour { get; set; }
		
		[Outlet]
		AppKit.NSButton WeeklyFriday { get; set; }

		[Outlet]
		AppKit.NSButton WeeklyMonday { get; set; }

		[Outlet]
		AppKit.NSButton WeeklySaturday { get; set; }

		[Outlet]
		AppKit.NSButton WeeklySunday { get; set; }

		[Outlet]
		AppKit.NSButton WeeklyThursday { get; set; }

		[Outlet]
		AppKit.NSDatePicker WeeklyTimePicker { get; set; }

		[Outlet]
		AppKit.NSButton WeeklyTuesday { get; set; }

		[Outlet]
		AppKit.NSButton WeeklyWednesday { get; set; }
			
		#endregion
		
		#region IBActions
		
		[Action ("CancelClicked:")]
		void CancelClicked (Foundation.NSObject sender)
		{
			// After the sheet ends, the visible box is resynced to whatever the type popup now
			// selects.
			NSApplication.SharedApplication.EndSheet(Window);
			ScheduleTypeChanged(this);
		}
	
		[Action ("EveryHourOnMinuteChanged:")]
		void EveryHourOnMinuteChanged (Foundation.NSObject sender)
		{
			SetValidMinutesWithinHour();
		}
		
		[Action ("OKClicked:")]
		void OKClicked (Foundation.NSObject sender)
		{
			try {
				// EndSheet is reached only if saving succeeds; on an exception the error is logged
				// and the sheet stays open for correction.
				SaveScheduler();
				NSApplication.SharedApplication.EndSheet(Window);
			} catch (Exception ex) {
				_log.Error (ex);
			}
		}

		[Action ("RepeatIntervalValueChanged:")]
		void RepeatIntervalValueChanged (Foundation.NSObject sender)
		{
			
		}
		
		[Action ("ScheduleTypeChanged:")]
		void ScheduleTypeChanged (Foundation.NSObject sender)
		{
			nint scheduleType = ScheduleTypePopup.IndexOfSelectedItem;
			DisplaySettings(scheduleType);
		}
		
		#endregion
		
		#region Disposal
		
		/// <summary>
		/// Disposes each connected outlet and clears its reference, so a second call finds them
		/// null and does nothing.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (DayOfMonth != null) {
				DayOfMonth.Dispose ();
				DayOfMonth = null;
			}
			
			if (DayOfMonthPopup != null) {
				DayOfMonthPopup.Dispose ();
				DayOfMonthPopup = null;
			}

			if (DayOfMonthTime != null) {
				DayOfMonthTime.Dispose ();
				DayOfMonthTime = null;
			}

			if (DayOfWeek != null) {
				DayOfWeek.Dispose ();
				DayOfWeek = null;
			}

			if (EveryDay != null) {
				EveryDay.Dispose ();
				EveryDay = null;
			}

			if (EveryDayTime != null) {
				EveryDayTime.Dispose ();
				EveryDayTime = null;
			}

			if (EveryHour != null) {
				EveryHour.Dispose ();
				EveryHour = null;
			}

			if (EveryHourOnMinute != null) {
				EveryHourOnMinute.Dispose ();
				EveryHourOnMinute = null;
			}

			if (RepeatInterval != null) {
				RepeatInterval.Dispose ();
				RepeatInterval = null;
			}

			if (RepeatIntervalPopup != null) {
				RepeatIntervalPopup.Dispose ();
				RepeatIntervalPopup = null;
			}

			if (RepeatIntervalValue != null) {
				RepeatIntervalValue.Dispose ();
				RepeatIntervalValue = null;
			}

			if (ScheduleTypePopup != null) {
				ScheduleTypePopup.Dispose ();
				ScheduleTypePopup = null;
			}

			if (StepperEveryHour != null) {
				StepperEveryHour.Dispose ();
				StepperEveryHour = null;
			}
			
			if (WeeklyFriday != null) {
				WeeklyFriday.Dispose ();
				WeeklyFriday = null;
			}

			if (WeeklyMonday != null) {
				WeeklyMonday.Dispose ();
				WeeklyMonday = null;
			}

			if (WeeklySaturday != null) {
				WeeklySaturday.Dispose ();
				WeeklySaturday = null;
			}

			if (WeeklySunday != null) {
				WeeklySunday.Dispose ();
				WeeklySunday = null;
			}

			if (WeeklyThursday != null) {
				WeeklyThursday.Dispose ();
				WeeklyThursday = null;
			}

			if (WeeklyTuesday != null) {
				WeeklyTuesday.Dispose ();
				WeeklyTuesday = null;
			}

			if (WeeklyWednesday != null) {
				WeeklyWednesday.Dispose ();
				WeeklyWednesday = null;
			}


			if (WeeklyTimePicker != null) {
				WeeklyTimePicker.Dispose ();
				WeeklyTimePicker = null;
			}
				
		}
		
		#endregion
	}
}
