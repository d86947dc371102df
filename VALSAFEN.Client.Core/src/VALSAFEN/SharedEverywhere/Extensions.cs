using System;

namespace VALSAFEN.SharedEverywhere
{
    public static class Extensions
    {
        /// <summary>Tolerance of <see cref="IsEquals(double, double)"/>.</summary>
        public const double Epsilon = 1e-9;

        /// <summary>Equal within <see cref="Epsilon"/>, so a ratio read as 1.0000000001 counts as 1.</summary>
        public static bool IsEquals(this double value, double other)
        {
            return Math.Abs(value - other) < Epsilon;
        }

        /// <summary>False when there is no value.</summary>
        public static bool IsEquals(this double? value, double other)
        {
            return value.HasValue && value.Value.IsEquals(other);
        }
    }
}
