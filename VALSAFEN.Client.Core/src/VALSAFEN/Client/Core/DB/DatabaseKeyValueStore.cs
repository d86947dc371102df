using System;
using System.Globalization;

namespace VALSAFEN.Client.Core.DB
{
	/// <summary>
	/// Settings kept in a table of a database, one row per name, under an owner (the user name),
	/// so that several users share one table. The table has the columns userName, name, value and
	/// updated.
	/// </summary>
	public class DatabaseKeyValueStore : IKeyValueStore
	{
		readonly IDatabase database;
		readonly string table;
		readonly string owner;

		public DatabaseKeyValueStore (IDatabase database, string table, string owner)
		{
			if (database == null)
				throw new ArgumentNullException (nameof (database));
			if (string.IsNullOrEmpty (table))
				throw new ArgumentNullException (nameof (table));
			if (owner == null)
				throw new ArgumentNullException (nameof (owner));

			this.database = database;
			this.table = table;
			this.owner = owner;
		}

		public T GetValue<T> (string key)
		{
			var row = database.ExecuteQueryOne (
				string.Format ("SELECT value FROM {0} WHERE userName = ? AND name = ?", table), owner, key);
			return row == null ? default (T) : row.As<T> ("value");
		}

		public void SetValue<T> (string key, T value)
		{
			object stored = value;
			if (value is bool)
				stored = (bool)(object)value ? 1 : 0;
			else if (value is Enum)
				stored = Convert.ToInt64 (value, CultureInfo.InvariantCulture);

			database.ExecuteNonQuery (
				string.Format ("INSERT OR REPLACE INTO {0} (userName, name, value, updated) VALUES (?, ?, ?, ?)", table),
				owner, key, stored, DateTime.UtcNow);
		}
	}
}
