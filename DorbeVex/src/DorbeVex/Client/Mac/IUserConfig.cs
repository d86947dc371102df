/*
 * Declares the e-mail report choices, stored as byte values 0 to 2, and two settings contracts.
 * They cover last backup time in UTC, report mode and recipient, and removal of deleted files
 * after a day count.
 */
using System;
using System.Dynamic;

namespace DorbeVex.Client.Mac
{
	public enum EmailReportOptions : byte
	{
		DoNotSend = 0,
		SendAfterEveryRun = 1,
		SendOnlyOnErrors = 2
	}

	public interface IUserActivity
	{
		DateTime LastBackupTimeUtc { get; set; }
	}

	public interface IUserConfig
	{
		EmailReportOptions SendEmailReports { get; set; }
		string SendEmailTo { get; set; }
		bool FileFolderRemoveDeletedEnabled { get; set; }
		int RemoveDeletedFilesAfterDays { get; set; }
	}
}
