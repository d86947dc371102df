using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace VALSAFEN.Client.Core.DB
{
    /// <summary>
    /// One row read from a query; columns are found by name, regardless of case.
    /// </summary>
    public class DatabaseRow
    {
        private readonly Dictionary<string, object> _values =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public DatabaseRow(IDataRecord record)
        {
            for (int i = 0; i < record.FieldCount; i++)
                _values[record.GetName(i)] = record.GetValue(i);
        }

        /// <summary>
        /// The column's value as T: NULL gives default(T), and SQLite's integers, reals and texts
        /// are converted, e.g. 1 as bool gives true and 7 as int? gives 7.
        /// </summary>
        public T As<T>(string columnName)
        {
            object value;
            if (!_values.TryGetValue(columnName, out value))
                throw new ArgumentException("No column " + columnName + " in the row", "columnName");
            return Convert<T>(value);
        }

        internal static T Convert<T>(object value)
        {
            if (value == null || value is DBNull)
                return default(T);
            if (value is T)
                return (T)value;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return (T)System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
