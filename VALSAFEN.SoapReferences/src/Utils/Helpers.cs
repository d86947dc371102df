/*
 * Maps values between two sets of types: Convert turns a sequence into an array through a per-item
 * function, and EnumConverter maps a value of one enum type to another by member name, falling
 * back to the numeric value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VALSAFEN.SoapReferences.Utils
{
    internal static class Helpers
    {
        private static readonly
            ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> Types =
                new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        public static TTarget[] Convert<TSource, TTarget>(
            this IEnumerable<TSource> items,
            Func<TSource, TTarget> convert)
        {
            // A null sequence gives null rather than an empty array, so an absent list such as
            // AdditionalInfo stays absent after mapping.
            if (items == null)
            {
                return null;
            }
            // ToArray runs convert on every item at once. Null items still reach convert, so
            // convert must handle them.
            return items.Select(convert).ToArray();
        }


        /// <summary>
        ///     Extension method to convert Enum value by input/out enums by name comparison.
        /// </summary>
        /// <typeparam name="TIn">Input enum type</typeparam>
        /// <typeparam name="TOut">Output enum type</typeparam>
        /// <param name="val">Input value</param>
        /// <returns>Output value from output enum</returns>
        public static TOut EnumConverter<TIn, TOut>(TIn val)
        {
            Type sourceType = typeof(TIn);
            Type targetType = typeof(TOut);
            // Both type arguments are checked at run time, because the generic signature does not
            // restrict them to enums.
            if (!sourceType.IsEnum)
            {
                throw new ArgumentException(string.Format("Type {0} must be enum", sourceType));
            }
            if (!targetType.IsEnum)
            {
                throw new ArgumentException(string.Format("Type {0} must be enum", targetType));
            }

            // GetName returns null when val matches no declared member, such as an undeclared
            // number. The number itself is then carried over.
            string name = Enum.GetName(sourceType, val);
            if (string.IsNullOrEmpty(name))
            {
                return (TOut)Enum.ToObject(targetType, val);
            }

            try
            {
                // Parse ignores case, so a source member "Full" maps to a target "FULL". If the
                // target has no such name, Parse throws and the catch falls back to the number.
                return (TOut)Enum.Parse(targetType, name, true);
            }
            catch
            {
                return (TOut)Enum.ToObject(targetType, val);
            }
        }
    }
}
