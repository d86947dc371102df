using System;
using Foundation;

namespace DorbeVex.Client.Mac
{
	public static class DateTimeConverter
	{
		#region Private static fields

		/// <summary>
		/// Cocoa's reference date for NSDate intervals (midnight on 1 January 2001, UTC).
		/// </summary>
		static readonly DateTime referenceDate = new DateTime (2001, 1, 1, 0, 0, 0);

		#endregion

		#region Public static methods

		/// <summary>
		/// Converts a DateTime to an NSDate
		/// </summary>
		public static NSDate ToNSDate (this DateTime date)
		{
			// Treats an input of unspecified kind as local time, converts it to UTC (a UTC input
			// stays as it is), and measures seconds from the reference date, e.g. 2001-01-02 00:00
			// UTC gives 86400.
			return NSDate.FromTimeIntervalSinceReferenceDate ((date.ToUniversalTime () - referenceDate).TotalSeconds);
		}

		/// <summary>
		/// Converts an NSDate back to local time, the inverse of ToNSDate.
		/// </summary>
		public static DateTime ToDateTime (this NSDate date)
		{
			return TimeZoneInfo.ConvertTimeFromUtc (referenceDate.AddSeconds (date.SecondsSinceReferenceDate), TimeZoneInfo.Local);
		}

		#endregion
	}
}
