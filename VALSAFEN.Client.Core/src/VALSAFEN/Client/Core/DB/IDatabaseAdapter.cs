using System.Data;

namespace VALSAFEN.Client.Core.DB
{
    /// <summary>
    /// What one database engine supplies to <see cref="Database"/>: connections, parameters and
    /// the engine's own schema queries.
    /// </summary>
    public interface IDatabaseAdapter
    {
        IDbConnection NewConnection();

        /// <summary>A positional parameter, for '?' in the SQL text.</summary>
        IDataParameter Parameter(object value);

        IDataParameter ParameterWithName(string parameterName, object value);

        bool ColumnExists(string tableName, string columnName);

        bool TableExists(string tableName);

        /// <summary>A query that returns the row id of the last row inserted into the table.</summary>
        string RowIDQuery(string tableName);
    }
}
