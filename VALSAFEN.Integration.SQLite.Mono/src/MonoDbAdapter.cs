/*
 * Builds SQLite connection strings for one database file and answers schema questions about that
 * file. The constructor turns the chosen journal mode into a connection string once, and every
 * later call reuses it. NewConnection returns a new, unopened connection on each call.
 * ColumnExists and TableExists each open and dispose their own connection, so callers need not
 * manage one. QuoteIdentifier wraps table names that cannot be passed as bound parameters.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;
using VALSAFEN.Client.Core.DB;

namespace VALSAFEN.Integration.SQLite.Mono
{
	public class MonoDbAdapter : IDatabaseAdapter
	{
		public enum JournalModes
		{
			JournalDelete,
			WAL,
			/// <summary>
			/// Default has the same value as WAL, so passing Default takes the WAL branch of the
			/// constructor's switch.
			/// </summary>
			Default = WAL
		}

		string connectionString;
		
		public MonoDbAdapter (string filePath, JournalModes journalMode) : base()
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            // An integer cast to JournalModes that matches neither case leaves connectionString
            // null.
            switch (journalMode)
            {
                case JournalModes.JournalDelete:
                    // http://www.sqlite.org/compile.html#default_cache_size
                    var cs = new SqliteConnectionStringBuilder { DataSource = filePath, Version = 3, PageSize = 4096, CacheSize = 10000, JournalMode = SQLiteJournalModeEnum.Delete, Pooling = true, LegacyFormat = false, DefaultTimeout = 500 };
                    connectionString = cs.ConnectionString;
                    break;

                case JournalModes.WAL:
                    // Unlike the Delete branch, this string sets DateTimeKind=Utc and leaves page
                    // size, cache size and timeout at their defaults.
                    connectionString = string.Format("Data Source={0};Version=3;DateTimeKind=Utc;Pooling=True;LegacyFormat=False;journal mode=WAL", filePath);
                    break;
            }
        }

        public IDbConnection NewConnection()
        {
            return new SqliteConnection(connectionString);
        }

        public IDataParameter Parameter(object value)
        {
            return new SqliteParameter { Value = value };
        }

        public bool ColumnExists(string tableName, string columnName)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");
            if (string.IsNullOrEmpty(columnName)) throw new ArgumentNullException("columnName");

            var exists = false;

            using (var connection = NewConnection())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = string.Format("PRAGMA table_info({0})", QuoteIdentifier(tableName));
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    // http://www.sqlite.org/pragma.html#pragma_table_info
                    while (reader.Read())
                    {
                        // Matching ignores case, so "Name" finds a column declared as "name".
                        if (columnName.Equals(reader["name"].ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            exists = true;
                            break;
                        }
                    }
                    reader.Close();
                }
                connection.Close();
            }

            return exists;
        }

        public bool TableExists(string tableName)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");

            using (var connection = NewConnection())
            using (var command = connection.CreateCommand())
            {
                // Here the name is bound as a parameter, and '=' uses SQLite's default binary
                // collation, so this match is case-sensitive, unlike ColumnExists.
                command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
                command.Parameters.Add(ParameterWithName("@name", tableName));
                connection.Open();
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        public string RowIDQuery(string tableName)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");
            // Only builds the query text; run against an empty table it returns no rows.
            return string.Format("SELECT ROWID FROM {0} ORDER BY ROWID DESC LIMIT 1", QuoteIdentifier(tableName));
        }

        public IDataParameter ParameterWithName(string parameterName, object value)
        {
            return new SqliteParameter { ParameterName = parameterName, Value = value };
        }

        private static string QuoteIdentifier(string name)
        {
            // Embedded quotes are doubled, e.g. my"tab becomes "my""tab".
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
	}
}
