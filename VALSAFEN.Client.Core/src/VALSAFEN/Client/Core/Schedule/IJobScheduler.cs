namespace VALSAFEN.Client.Core.Schedule
{
	/// <summary>Keeps the one scheduled backup job of the program.</summary>
	public interface IJobScheduler
	{
		/// <summary>Null when no job is scheduled.</summary>
		CalendarTrigger GetBackupJob ();

		void SetBackupJob (CalendarTrigger trigger);

		void DeleteBackupJob ();
	}
}
