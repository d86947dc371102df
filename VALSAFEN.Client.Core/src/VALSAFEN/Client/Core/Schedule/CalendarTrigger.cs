using System;

namespace VALSAFEN.Client.Core.Schedule
{
	/// <summary>
	/// When a scheduled job runs, as launchd takes it: either every given number of seconds, or at
	/// the calendar fields that are set (a field at -1 matches any value, Weekday.None any day).
	/// </summary>
	public class CalendarTrigger
	{
		CalendarTrigger ()
		{
			Minute = Hour = Day = Month = -1;
		}

		public int Minute { get; private set; }

		public int Hour { get; private set; }

		public int Day { get; private set; }

		public int Month { get; private set; }

		public Weekday Weekday { get; set; }

		public int Seconds { get; private set; }

		public bool HasMinute => Minute >= 0;

		public bool HasHour => Hour >= 0;

		public bool HasDay => Day >= 0;

		public bool HasMonth => Month >= 0;

		public bool HasWeekday => Weekday != Weekday.None;

		public bool HasSeconds => Seconds > 0;

		/// <summary>Throws ArgumentOutOfRangeException for a field outside its calendar range.</summary>
		public static CalendarTrigger Every (int minute, int hour = -1, int day = -1, int month = -1, Weekday weekday = Weekday.None)
		{
			return new CalendarTrigger {
				Minute = Field (minute, 0, 59, nameof (minute)),
				Hour = Field (hour, 0, 23, nameof (hour)),
				Day = Field (day, 1, 31, nameof (day)),
				Month = Field (month, 1, 12, nameof (month)),
				Weekday = weekday
			};
		}

		/// <summary>Throws ArgumentOutOfRangeException unless seconds is positive.</summary>
		public static CalendarTrigger WithInterval (int seconds)
		{
			if (seconds <= 0)
				throw new ArgumentOutOfRangeException (nameof (seconds), seconds, "The interval must be positive");

			return new CalendarTrigger { Seconds = seconds };
		}

		static int Field (int value, int min, int max, string name)
		{
			if (value != -1 && (value < min || value > max))
				throw new ArgumentOutOfRangeException (name, value, string.Format ("Expected -1 (any) or {0}..{1}", min, max));

			return value;
		}
	}
}
