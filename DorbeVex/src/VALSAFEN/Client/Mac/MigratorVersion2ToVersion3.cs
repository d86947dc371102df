/*
 * Moves one installation's per-user data from an old SQLite store into the new client layout, then
 * removes the old working directory. Migrate acts only when both a pending-migration marker file
 * and the old database exist. For each account row with a non-blank user name, MigrateUser points
 * the shared DB.Factory at that user's folder, then copies email-report settings, the backup
 * schedule and the include paths, in that order. The last logged-in user name is then carried from
 * the old bundle's defaults to the new one. Errors are logged rather than rethrown, and deleting
 * the marker file and the old working directory is attempted in every case.
 */
using System;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Client.Core.Domain.FileSet.Mac;
using VALSAFEN.Client.Core.DB.Repositories.Mac;
using DorbeVex.Client.Mac;
using VALSAFEN.Client.Core.Schedule;
using DorbeVex.ValleLin.Mac;
using System.Collections.Generic;
using VALSAFEN.Integration.SQLite.Mono;
using Operations.Logger;
using Foundation;

namespace VALSAFEN.Client.Mac
{
	public class MigratorVersion2ToVersion3
	{
		static ILog log = System.Context.I.LogManager.GetLog<MigratorVersion2ToVersion3>();

		/// <summary>
		/// These are the values stored in ZFREQUENCY of the old schedule table; any other value
		/// produces no trigger, so the user's backup job is deleted.
		/// </summary>
		private const int EDITBACKUPSCHEDULE_FREQUENCY_HOURLY = 0;
		private const int EDITBACKUPSCHEDULE_FREQUENCY_DAILY = 1;
		private const int EDITBACKUPSCHEDULE_FREQUENCY_WEEKLY = 2;

		public static void Migrate(MigrationApplicationInfo oldInfo, MigrationApplicationInfo newInfo)
		{
			// Both paths lie inside the old working directory, which the finally block deletes
			// recursively, so there is only one attempt to read the old database.
			var tempMigrationStateFile = oldInfo.CombineWorkingDirPath("pending_migration");
			var oldDatabasePath = oldInfo.CombineWorkingDirPath("OnlineBackup.storedata");

			try
			{
				var migrationPending = System.IO.File.Exists(tempMigrationStateFile);
				var oldDbExists = System.IO.File.Exists(oldDatabasePath);
				if (migrationPending && oldDbExists)
				{
					var oldDatabase = new Database(new MonoDbAdapter(oldDatabasePath, MonoDbAdapter.JournalModes.JournalDelete));
				 
					foreach (var accountRow in oldDatabase.ExecuteQuery("SELECT ZUSERNAME, Z_PK, ZSCHEDULE, ZSENDSEMAILREPORTS, ZREPORTSEMAIL FROM ZACCOUNT")) 
					{
						// Rows with a null or blank ZUSERNAME are skipped, because the user name
						// also names the per-user folder and config.
						if (!String.IsNullOrWhiteSpace(UserNameFromUserRow(accountRow)))
						{
							// MigrateUser catches its own exceptions, so one failing account does
							// not stop the later accounts.
							MigrateUser(accountRow, oldDatabase, newInfo);
						}
					}
					MigrateUserDefaults(oldInfo.BundleId, newInfo.BundleId);
				}
			}
			catch (Exception e)
			{
				log.Error(e);	
			}
			finally
			{
				// The marker is removed even after a failure, so a later start does not try the
				// migration again.
				Cleanup(tempMigrationStateFile, true);
				// Deleted recursively, including the old database opened above.
				Cleanup(oldInfo.WorkingDir, false);
			}
		}

		/// <summary>
		/// Errors are logged and swallowed so that a failed delete inside Migrate's finally block
		/// does not escape.
		/// </summary>
		private static void Cleanup(string path, bool isFile) 
		{
			try 
			{
				if (isFile) 
				{
					if (System.IO.File.Exists(path)) 
					{
						System.IO.File.Delete(path);
					}
				} else 
				{
					if (System.IO.Directory.Exists(path)) 
					{
						System.IO.Directory.Delete(path, true);
					}
				}
			} catch (Exception e) 
			{
				log.Error(e);
			}
		}

		private static void MigrateUserDefaults(string oldBundleId, string newBundleId) 
		{
			// Reads the old bundle's domain by adding it as a suite; if no last user name is
			// stored there, nothing is written for the new bundle.
			var oldUserDefaults = new NSUserDefaults();
			oldUserDefaults.AddSuite(oldBundleId);
			var lastUserName = oldUserDefaults.StringForKey("kLastLoggedInAccountUsernameKey");
			if (lastUserName != null) {			
				var newUserDefaults = new NSUserDefaults();
				var newDomain = new NSMutableDictionary();
				newDomain.Add((NSString)"LastLogin", (NSString)lastUserName);
				newDomain.Add((NSString)"AutoLogin", new NSNumber(true));
				// SetPersistentDomain replaces the new bundle's whole domain, so it ends up
				// holding only LastLogin and AutoLogin.
				newUserDefaults.SetPersistentDomain(newDomain, newBundleId);
				newUserDefaults.Synchronize();
			}
		}
			
		private static string UserNameFromUserRow(DatabaseRow userRow) {
			return userRow.As<string>("ZUSERNAME");
		}

		private static void MigrateUser(DatabaseRow userRow, IDatabase oldDB, MigrationApplicationInfo newInfo) {
			try {
				// DB.Factory is shared static state; it must be set before the three steps below
				// so that they use the database in this user's folder.
				DB.Factory = new MonoDbFactory(newInfo.CombineWorkingDirPath(UserNameFromUserRow(userRow)));
				MigrateUserConfig(userRow, newInfo);
				MigrateScheduler(userRow, oldDB, newInfo);
				MigrateBackupset(userRow, oldDB);
			} catch (Exception e) {
				log.Error(e);
			}
		}

		private static void MigrateUserConfig(DatabaseRow userRow, MigrationApplicationInfo newInfo) {			
			var userConfig = UserConfig.LoadUserConfig(UserNameFromUserRow(userRow));
			bool sendEmail = userRow.As<bool>("ZSENDSEMAILREPORTS");
			var email = userRow.As<string>("ZREPORTSEMAIL");
			// Reports are enabled only when the old flag was set and the address is not blank; an
			// address with the flag off still yields DoNotSend.
			if (sendEmail && !string.IsNullOrWhiteSpace(email)) {
				userConfig.SendEmailTo = email;
				userConfig.SendEmailReports = EmailReportOptions.SendAfterEveryRun;
			} else {
				userConfig.SendEmailReports = EmailReportOptions.DoNotSend;
			}
		}

		private static void MigrateScheduler(DatabaseRow userRow, IDatabase oldDB, MigrationApplicationInfo newInfo) 
		{
			var launchdScheduler = new LaunchdScheduler(UserNameFromUserRow(userRow), newInfo.CombineWorkingDirPath(UserNameFromUserRow(userRow)), false, newInfo.BundleId, newInfo.BundlePath);
			// An existing job means an earlier run already created the schedule, so it is left as
			// is.
			if (launchdScheduler.GetBackupJob() != null) 
			{
				//Task was already migrated.
				return;
			}

			var scheduleId = userRow.As<int>("ZSCHEDULE");
			var scheduleRow = oldDB.ExecuteQueryOne("SELECT * FROM ZACCOUNTSCHEDULE WHERE Z_PK = ?", scheduleId);
			CalendarTrigger trigger = null;
			if (scheduleRow != null)
			{
				var frequency = scheduleRow.As<int>("ZFREQUENCY");
				switch (frequency)
				{
					case EDITBACKUPSCHEDULE_FREQUENCY_HOURLY: {
						var hours = scheduleRow.As<int>("ZNUMBEROFHOURS");
						// The interval is in seconds: for example, ZNUMBEROFHOURS 6 gives 3600 * 6
						// = 21600.
						trigger = CalendarTrigger.WithInterval(3600 * hours);
						break;
					}			
					case EDITBACKUPSCHEDULE_FREQUENCY_DAILY: {
						int dailyHour, dailyMinute;
						// A stored "14:30" yields hour 14 and minute 30.
						ParseTimeString(scheduleRow.As<string>("ZDAILYTIMEOFDAY"), out dailyHour, out dailyMinute);
						trigger = CalendarTrigger.Every(dailyMinute, dailyHour);
						break;
					}			
					case EDITBACKUPSCHEDULE_FREQUENCY_WEEKLY: {
						int weeklyHour, weeklyMinute;
						ParseTimeString(scheduleRow.As<string>("ZWEEKLYTIMEOFDAY"), out weeklyHour, out weeklyMinute);
						Weekday weeklyDay = ConvertIntToWeekDay(scheduleRow.As<int>("ZDAYOFWEEK"));
						trigger = CalendarTrigger.Every(weeklyMinute, weeklyHour, -1, -1, weeklyDay);
						break;
					}
				}
			}

			if (trigger != null)
			{
				launchdScheduler.SetBackupJob(trigger);
			} 
			else
			{
				// Reached when there is no schedule row or the frequency is unrecognised.
				launchdScheduler.DeleteBackupJob();
			}
		}
			
		private static void MigrateBackupset(DatabaseRow userRow, IDatabase oldDB)
		{
			// Z_PK links the account to its ZSCANSETTINGS row through ZFORACCOUNT.
			var accountId = userRow.As<int>("Z_PK");

			var backupsetRepo = new BackupsetRepository(UserNameFromUserRow(userRow));
			var scanSettingsRow = oldDB.ExecuteQueryOne("SELECT ZINCLUDEPATHS FROM ZSCANSETTINGS WHERE ZFORACCOUNT = ?", accountId);
			if (scanSettingsRow != null)
			{
				var items = ConvertIncludePaths(scanSettingsRow.As<string>("ZINCLUDEPATHS"));
				// Shorter paths come first, so a parent such as "/Users/a" is added before
				// "/Users/a/Docs", and CheckItemHierarchy can then drop the child.
				Array.Sort(items, (p1, p2) => p1.Length - p2.Length); //To avoid parent-child issue

				// Starting from the records already in the set keeps a rerun from adding
				// duplicates; each new record is appended so later items are checked against it
				// too.
				var addedRecords = backupsetRepo.LoadBackupset();
				foreach (var item in items)
				{
					if (CheckItemHierarchy(item, addedRecords))
					{
						bool isDirectory = false;
						try
						{
							// When the path is missing or unreadable this throws, and the item is
							// recorded as a file.
							System.IO.FileAttributes attribs = System.IO.File.GetAttributes(item);
							isDirectory = attribs.HasFlag(System.IO.FileAttributes.Directory);
						}
						catch (Exception)
						{
							//IGNORE
						}

						var addedRecord = new FileFolderRecord(item, isDirectory);
						backupsetRepo.Add(addedRecord);
						addedRecords.Add(addedRecord);
					}
				}
			}
		}

		/// <summary>
		/// Returns false when the item equals, or lies under, any record's path. Adding a trailing
		/// slash to both stops "/a/bc" from counting as a child of "/a/b".
		/// </summary>
		private static bool CheckItemHierarchy(string item, List<FileFolderRecord> addedRecords)
		{
			if (!item.EndsWith("/"))
			{
				item = item + "/";
			}

			foreach (var record in addedRecords)
			{
				var path = record.FullPath.EndsWith("/") ? record.FullPath : record.FullPath + "/";
				if (item.StartsWith(path))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Takes the last colon-separated field as the minute and the one before it as the hour:
		/// "9:05" gives 9 and 5, "30" gives hour 0 and minute 30, and null gives 0 and 0. A
		/// non-numeric field throws, and MigrateUser catches it, which skips the rest of that
		/// user's steps.
		/// </summary>
		private static void ParseTimeString(string timeString, out int hour, out int minute)
		{
			hour = 0;
			minute = 0;
			if (timeString != null)
			{
				var parts = timeString.Split(new[] { ":" }, StringSplitOptions.None);
				if (parts.Length > 0)
				{
					minute = Convert.ToInt32(parts[parts.Length - 1]);
				}
				if (parts.Length > 1)
				{
					hour = Convert.ToInt32(parts[parts.Length - 2]);
				}
			}
		}

		/// <summary>
		/// Maps 0 to Sunday through 6 to Saturday; any other value gives Weekday.None.
		/// </summary>
		private static Weekday ConvertIntToWeekDay(int dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case 0: return Weekday.Sunday;
				case 1: return Weekday.Monday;
				case 2: return Weekday.Tuesday;
				case 3: return Weekday.Wednesday;
				case 4: return Weekday.Thursday;
				case 5: return Weekday.Friday;
				case 6: return Weekday.Saturday;
				default: return Weekday.None;
			}
		}

		private static string[] ConvertIncludePaths(string pathsStr)
		{
			if (string.IsNullOrWhiteSpace(pathsStr))
			{
				return new string[0];
			}
			const string folderSeparator = "\u0001";
			if (pathsStr.StartsWith(folderSeparator))
			{
				return Array.ConvertAll(pathsStr.Split(new[] { folderSeparator }, StringSplitOptions.RemoveEmptyEntries), comp => comp.Substring(1));
			}
			const string colonSeparator = ":";
			return pathsStr.Split(new[] { colonSeparator }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
