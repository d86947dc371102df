using System;

namespace VALSAFEN.Client.Mac
{
	public static class NumberConverter
	{
		public static string ToShortOrdinal(this Int32 number)
		{
			var j = number % 10;
			string shortOrdinal;

			// The tens digit 1 forces "th" for 11, 12, 13, 111 and so on, e.g. 112 gives "112th"
			// while 22 gives "22nd".
			if ((number / 10) % 10 == 1)
				shortOrdinal = "th";
			else if (j == 1)
				shortOrdinal = "st";
			else if (j == 2)
				shortOrdinal = "nd";
			else if (j == 3)
				shortOrdinal = "rd";
			else
				shortOrdinal = "th";

			return string.Format("{0}{1}", number, shortOrdinal);
		}
	}
}
