/*
 * Appends the English ordinal suffix to an integer, e.g. 1st, 22nd, 13th.
 */
using System;

namespace VALSAFEN.Client.Mac
{
	public static class NumberConverter
	{
		public static string ToShortOrdinal(this Int32 number)
		{
			var lastDigit = number % 10;
			string shortOrdinal;

			// A tens digit of 1 always gives th, so 112 becomes 112th, not 112nd.
			if ((number / 10) % 10 == 1)
				shortOrdinal = "th";
			else if (lastDigit == 1)
				shortOrdinal = "st";
			else if (lastDigit == 2)
				shortOrdinal = "nd";
			else if (lastDigit == 3)
				shortOrdinal = "rd";
			else
				shortOrdinal = "th";

			return string.Format("{0}{1}", number, shortOrdinal);
		}
	}
}
