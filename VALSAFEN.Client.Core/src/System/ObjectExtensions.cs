using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class ObjectExtensions
    {
        /// <summary>Whether value equals one of values, e.g. state.In(A, B).</summary>
        public static bool In<T>(this T value, params T[] values)
        {
            return values != null && values.Contains(value, EqualityComparer<T>.Default);
        }
    }
}
