using System;
using System.Collections.Generic;
using System.IO;
using Foundation;
using VALSAFEN.Client.Core.Schedule;

namespace DorbeVex.ValleLin.Mac
{
	/// <summary>
	/// Manages one per-user launchd agent plist named "&lt;bundleId&gt;.scheduledBackup.plist"; the
	/// same name is rebuilt in get, set and delete, so changing it in one place orphans existing
	/// agents.
	/// </summary>
	public class LaunchdScheduler : IJobScheduler
	{
		string userName;
		string agentsFolder;
		bool reloadLaunchdOnChange;
		string bundleId;
		string bundlePath;

		/// <summary>
		/// Initializes a new instance of the <see cref="LaunchdScheduler"/> class.
		/// </summary>
		/// <param name="userName">The user name that will passed into the backup task.</param>
		/// <param name="agentsFolder">Default to using the users standard agents folder. Override for testing.</param>
		/// This is mainly to be able to unit test code in scratch folders
		/// <param name="reloadLaunchdOnChange">Controls when launchctl will reload the task when it is updated.</param>
		/// This is mainly to enable unit testing and so we don't block on launchctl during testing.
		/// <param name="bundleId">Bundle identifier for your application.</param>
		/// If null will look this up from the main bundle id. This is to make sure it
		/// is unique per application.
		/// <param name="bundlePath">Path to your applications bundle.</param>
		/// If null will look this up from the main bundle path.
		public LaunchdScheduler (string userName, string agentsFolder = null, bool reloadLaunchdOnChange = true, string bundleId = null, string bundlePath = null)
		{
			if (string.IsNullOrEmpty (userName))
				throw new ArgumentNullException ("userName");

			this.userName = userName;
			this.agentsFolder = agentsFolder;

			this.reloadLaunchdOnChange = reloadLaunchdOnChange;
			this.bundleId = bundleId ?? NSBundle.MainBundle.BundleIdentifier;
			this.bundlePath = bundlePath ?? NSBundle.MainBundle.BundlePath;
		}

		public CalendarTrigger GetBackupJob ()
		{
			var launchAgentsFolder = GetLaunchAgentsFolder ();
			if(string.IsNullOrEmpty(launchAgentsFolder))
				return null;

			if (!Directory.Exists (launchAgentsFolder))
				return null;

			var label = string.Format ("{0}.scheduledBackup", bundleId);
			var plistName = string.Format ("{0}.plist", label);
			var plistPath = Path.Combine (launchAgentsFolder, plistName);

			NSMutableDictionary plist;
			// A missing or unreadable plist is treated as no scheduled job.
			try{
				plist = new NSMutableDictionary(plistPath);
			}
			catch {
				return null;
			}

			var interval = plist ["StartCalendarInterval"];
			var calendar = interval as NSMutableDictionary;
			if (calendar != null)
				return DictToTrigger (calendar);

			var array = interval as NSMutableArray;
			if (array != null) {
				CalendarTrigger trigger = null;
				for (nuint i = 0; i < array.Count; i++) {
					var item = DictToTrigger (array.GetItem<NSMutableDictionary> (i));
					if (trigger == null) {
						trigger = item;
					} else {
						// launchd needs one dictionary per weekday, so the entries are merged back
						// by OR-ing their weekdays; minute, hour, day and month are taken from the
						// first entry only.
						trigger.Weekday |= item.Weekday;
					}
				}
				return trigger;
			}

			// Only reached when there is no calendar interval, so a plist holding both keys reads
			// back as the calendar trigger.
			var intervalSeconds = plist ["StartInterval"] as NSNumber;
			if (intervalSeconds != null)
				return CalendarTrigger.WithInterval (intervalSeconds.Int32Value);

			return null;
		}

		private CalendarTrigger DictToTrigger (NSMutableDictionary dict) 
		{
			// -1 marks a field absent from the plist, so that field is left unconstrained.
			int minute = -1, hour = -1, day = -1, month = -1;
			Weekday weekday = Weekday.None;
			NSObject value;

			if (dict.TryGetValue(new NSString ("Minute"), out value))
				minute = ((NSNumber)value).Int32Value;

			if (dict.TryGetValue(new NSString ("Hour"), out value))
				hour = ((NSNumber)value).Int32Value;

			if (dict.TryGetValue(new NSString ("Day"), out value))
				day = ((NSNumber)value).Int32Value;

			if (dict.TryGetValue(new NSString ("Month"), out value))
				month = ((NSNumber)value).Int32Value;

			if (dict.TryGetValue(new NSString ("Weekday"), out value))
				weekday = ToWeekday(((NSNumber)value).Int32Value);

			return CalendarTrigger.Every (minute, hour, day, month, weekday);
		}

		/// <summary>
		/// Deletes the backup job.
		/// </summary>
		/// We don't require setting the trigger so we have only one entry point
		/// making it easier to manage unit tests.
		public void DeleteBackupJob ()
		{
			var launchAgentsFolder = GetLaunchAgentsFolder ();
			if(string.IsNullOrEmpty(launchAgentsFolder))
				return;

			if (!Directory.Exists (launchAgentsFolder))
				return;

			var label = string.Format ("{0}.scheduledBackup", bundleId);
			var plistName = string.Format ("{0}.plist", label);
			var plistPath = Path.Combine (launchAgentsFolder, plistName);

			if (File.Exists (plistPath)) {
				// Unload before deleting so launchd stops the job while its file still exists.
				if (reloadLaunchdOnChange)
					RunLaunchctl (new[]{ "unload", plistPath });
				
				File.Delete (plistPath);
			}
		}

		private void RunLaunchctl (string[] arguments)
		{
			using (var task = new NSTask ()) {
				task.LaunchPath = "/bin/launchctl";
				task.Arguments = arguments;
				task.Launch ();
				task.WaitUntilExit ();
			}
		}

		public void SetBackupJob (CalendarTrigger trigger)
		{
			var launchAgentsFolder = GetLaunchAgentsFolder ();
			if(string.IsNullOrEmpty(launchAgentsFolder))
				return;

			if (!Directory.Exists (launchAgentsFolder))
				Directory.CreateDirectory (launchAgentsFolder);

			var label = string.Format ("{0}.scheduledBackup", bundleId);
			var plistName = string.Format ("{0}.plist", label);
			var plistPath = Path.Combine (launchAgentsFolder, plistName);

			var arguments = new NSMutableArray ();
			arguments.Add (new NSString ("/usr/bin/open"));
			// -F opens fresh without restoring windows, -g keeps the app in the background, -n
			// forces a new instance even if one is running.
			arguments.Add (new NSString ("-Fgn")); //fresh (#new instance)
			arguments.Add (new NSString (bundlePath));
			// Everything after --args is passed to the app itself, so the scheduled flag and user
			// name reach its command line.
			arguments.Add (new NSString ("--args"));
			arguments.Add (new NSString ("--scheduled"));
			arguments.Add (new NSString ("--userName"));
			arguments.Add (new NSString (userName));

			var dict = new NSMutableDictionary ();
			dict ["Label"] = new NSString (label);
			dict ["ProgramArguments"] = arguments;
			dict ["RunAtLoad"] = NSNumber.FromBoolean (false);
			// A trigger with seconds is written as StartInterval and never also as
			// StartCalendarInterval, since the two are alternatives here.
			if (trigger.HasSeconds) 	
				dict ["StartInterval"] = new NSNumber (trigger.Seconds);
			else
				dict ["StartCalendarInterval"] = GetInterval (trigger);
			
			dict.WriteToFile (plistPath, true);
			var fm = new NSFileManager ();
			NSError err;
			var attrs = fm.GetAttributes (plistPath, out err);
			if (err == null) {

				// 420 decimal is octal 644 (owner read/write, group and others read); the
				// attributes are only rewritten when they differ.
				if (attrs.PosixPermissions != 420/*644*/) {

					attrs.PosixPermissions = 420;
					NSError nsErr;
					fm.SetAttributes (attrs, plistPath, out nsErr);
				}
			}

			if (reloadLaunchdOnChange) {
				// Unload before load so launchd drops the previous definition for this label;
				// unloading a job that isn't loaded is tolerated by launchctl and the exit code is
				// not checked.
				RunLaunchctl (new[]{ "unload", plistPath });
				RunLaunchctl (new[]{ "load", plistPath });
			}
		}

		private NSObject GetInterval (CalendarTrigger trigger)
		{
			// Handle no weekday, return dict
			// Handle 1 weekday, return dict
			// Handle any more than 1 weekday, return array
			if (!trigger.HasWeekday) {
				return ToDictWithoutWeekday (trigger);
			}

			var weekdays = WeekdayToArray (trigger.Weekday);
			if (weekdays.Length == 1) {
				var dict = ToDictWithoutWeekday (trigger);
				dict ["Weekday"] = NSNumber.FromInt32(weekdays[0]);
				return dict;
			}

			var arr = new NSMutableArray ();

			for (int i = 0; i < weekdays.Length; i++) {
				var dict = ToDictWithoutWeekday (trigger);
				dict ["Weekday"] = NSNumber.FromInt32(weekdays[i]);
				arr.Add (dict);
			}

			return arr;
		}

		private NSMutableDictionary ToDictWithoutWeekday(CalendarTrigger trigger)
		{
			var dict = new NSMutableDictionary ();
			if (trigger.HasMinute)
				dict ["Minute"] = NSNumber.FromInt32 (trigger.Minute);
			if (trigger.HasHour)
				dict ["Hour"] = NSNumber.FromInt32 (trigger.Hour);
			if (trigger.HasDay)
				dict ["Day"] = NSNumber.FromInt32 (trigger.Day);
			if (trigger.HasMonth)
				dict ["Month"] = NSNumber.FromInt32 (trigger.Month);

			return dict;
		}

		private int[] WeekdayToArray (Weekday weekday)
		{
			var list = new List<int> ();
			// Launchd numbers weekdays with Sunday as 0, for example Monday|Friday gives [1, 5].
			if (weekday.HasFlag (Weekday.Sunday))
				list.Add (0);
			if (weekday.HasFlag (Weekday.Monday))
				list.Add (1);
			if (weekday.HasFlag (Weekday.Tuesday))
				list.Add (2);
			if (weekday.HasFlag (Weekday.Wednesday))
				list.Add (3);
			if (weekday.HasFlag (Weekday.Thursday))
				list.Add (4);
			if (weekday.HasFlag (Weekday.Friday))
				list.Add (5);
			if (weekday.HasFlag (Weekday.Saturday))
				list.Add (6);

			return list.ToArray ();
		}

		private Weekday ToWeekday (int day)
		{
			switch (day) {
			case 0:
			// Launchd also accepts 7 for Sunday; unknown numbers become None and add nothing when
			// merged.
			case 7:
				return Weekday.Sunday;
			case 1:
				return Weekday.Monday;
			case 2:
				return Weekday.Tuesday;
			case 3:
				return Weekday.Wednesday;
			case 4:
				return Weekday.Thursday;
			case 5:
				return Weekday.Friday;
			case 6:
				return Weekday.Saturday;
			default:
				return Weekday.None;
			}
		}


		private string GetLaunchAgentsFolder ()
		{
			// An explicit folder, even empty, skips the lookup; GetBackupJob, DeleteBackupJob and
			// SetBackupJob do nothing when it is empty.
			if (agentsFolder != null)
				return agentsFolder;
			
			var agentsFolders = NSSearchPath.GetDirectories (NSSearchPathDirectory.LibraryDirectory, NSSearchPathDomain.User, true);
			if (agentsFolders.Length == 0)
				return null;
			
			// For example ~/Library plus LaunchAgents gives the user's launch agents folder.
			return Path.Combine (agentsFolders [0], "LaunchAgents");
		}
	}
}
