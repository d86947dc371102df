/*
 * Integer message codes; a scheduler trigger is sent as 1.
 */
namespace Communication
{
	public static class CommunicationMessages
	{
		#region Online Backup Side : Native UI -> Online Backup Client

		public const int SchedulerTriggered = 1;

		#endregion
	}
}
