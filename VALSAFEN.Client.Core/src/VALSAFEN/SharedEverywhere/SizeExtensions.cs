using System;
using System.Globalization;

namespace VALSAFEN.SharedEverywhere
{
    public static class SizeExtensions
    {
        static readonly string[] Units = { "bytes", "KB", "MB", "GB", "TB", "PB" };

        /// <summary>
        /// A size in bytes as people read it, in steps of 1024: 512 gives "512 bytes", 1536 gives
        /// "1.5 KB", 5368709120 gives "5 GB" (two decimals at most, in the current culture).
        /// </summary>
        public static string ToSizeString(this long size)
        {
            double value = size;
            int unit = 0;
            while (Math.Abs(value) >= 1024 && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", value, Units[unit]);
        }
    }
}
