using System;

namespace VALSAFEN.Client.Core.Schedule
{
	/// <summary>Days a calendar trigger runs on; None means the day of the week is not set.</summary>
	[Flags]
	public enum Weekday
	{
		None = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
		Workdays = Monday | Tuesday | Wednesday | Thursday | Friday,
		Weekends = Saturday | Sunday
	}
}
