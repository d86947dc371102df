using System;
using System.Collections.Generic;
using System.Data;

namespace VALSAFEN.Client.Core.DB.Null
{
    /// <summary>
    /// A database that holds nothing: writes are dropped and reads find no rows. It stands where
    /// a platform has no such database.
    /// </summary>
    public class NullDatabase : IDatabase
    {
        public IDbConnection NewConnection()
        {
            throw new NotSupportedException("The null database has no connection.");
        }

        public bool ColumnExists(string tableName, string columnName)
        {
            return false;
        }

        public bool TableExists(string tableName)
        {
            return false;
        }

        public int ExecuteNonQuery(string sql, params object[] args)
        {
            return 0;
        }

        public int ExecuteNonQuery(IDbCommand command, params object[] args)
        {
            return 0;
        }

        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            return default(T);
        }

        public IEnumerable<DatabaseRow> ExecuteQuery(string sql, params object[] args)
        {
            return new DatabaseRow[0];
        }

        public DatabaseRow ExecuteQueryOne(string sql, params object[] args)
        {
            return null;
        }
    }
}
