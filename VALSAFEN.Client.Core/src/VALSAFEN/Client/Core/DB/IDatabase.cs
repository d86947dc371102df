using System.Collections.Generic;
using System.Data;

namespace VALSAFEN.Client.Core.DB
{
    /// <summary>
    /// One database file. SQL takes its values as positional '?' parameters, given in order.
    /// </summary>
    public interface IDatabase
    {
        IDbConnection NewConnection();

        bool ColumnExists(string tableName, string columnName);

        bool TableExists(string tableName);

        /// <summary>Runs the SQL on a connection of its own and returns the rows changed.</summary>
        int ExecuteNonQuery(string sql, params object[] args);

        /// <summary>
        /// Runs a command made on an open connection, inside whatever transaction that connection
        /// has; the arguments replace the command's parameters.
        /// </summary>
        int ExecuteNonQuery(IDbCommand command, params object[] args);

        /// <summary>The first column of the first row, or default(T) when there is none or it is NULL.</summary>
        T ExecuteScalar<T>(string sql, params object[] args);

        /// <summary>All rows, read before the connection closes.</summary>
        IEnumerable<DatabaseRow> ExecuteQuery(string sql, params object[] args);

        /// <summary>The first row, or null when there is none.</summary>
        DatabaseRow ExecuteQueryOne(string sql, params object[] args);
    }
}
