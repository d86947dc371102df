/*
 * Wraps an engine adapter. The string overloads go through Run: it rejects empty SQL, opens a
 * fresh connection, binds the positional arguments through SetParameters and runs the given
 * delegate. It disposes the command and connection before returning. The query methods read their
 * rows inside that delegate, while the connection is still open. Both Run and the command overload
 * log a failure with its SQL text when Log is set and then rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Operations.Logger;

namespace VALSAFEN.Client.Core.DB
{
    /// <summary>
    /// A database reached through an engine adapter. Each call opens its own connection, except
    /// the command overload, which runs on the caller's connection.
    /// </summary>
    public class Database : IDatabase
    {
        private readonly IDatabaseAdapter _adapter;

        public Database(IDatabaseAdapter adapter)
        {
            if (adapter == null) throw new ArgumentNullException("adapter");
            _adapter = adapter;
        }

        /// <summary>Where failing statements are logged; nothing is logged when null.</summary>
        public ILog Log { get; set; }

        public IDbConnection NewConnection()
        {
            return _adapter.NewConnection();
        }

        public bool ColumnExists(string tableName, string columnName)
        {
            return _adapter.ColumnExists(tableName, columnName);
        }

        public bool TableExists(string tableName)
        {
            return _adapter.TableExists(tableName);
        }

        public int ExecuteNonQuery(string sql, params object[] args)
        {
            return Run(sql, args, command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// The command belongs to the caller: its connection must already be open, and it is
        /// neither opened nor disposed here.
        /// </summary>
        public int ExecuteNonQuery(IDbCommand command, params object[] args)
        {
            if (command == null) throw new ArgumentNullException("command");
            // Existing parameters are replaced, so one prepared command can be run again with new
            // values.
            SetParameters(command, args);
            try
            {
                return command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the exception with its original stack.
                Log?.Error(ex, "SQL failed: {0}", command.CommandText);
                throw;
            }
        }

        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            // Convert turns a null or DBNull result into default(T) and converts other types; a
            // long from COUNT(*) can be asked for as int.
            return Run(sql, args, command => DatabaseRow.Convert<T>(command.ExecuteScalar()));
        }

        public IEnumerable<DatabaseRow> ExecuteQuery(string sql, params object[] args)
        {
            return Run(sql, args, command =>
            {
                // Rows are copied into a list before the reader and connection are disposed; a
                // lazily read sequence would meet a closed reader.
                var rows = new List<DatabaseRow>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(new DatabaseRow(reader));
                }
                return rows;
            });
        }

        public DatabaseRow ExecuteQueryOne(string sql, params object[] args)
        {
            return Run(sql, args, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    // Only the first row is read; any further rows are ignored.
                    return reader.Read() ? new DatabaseRow(reader) : null;
                }
            });
        }

        private TResult Run<TResult>(string sql, object[] args, Func<IDbCommand, TResult> execute)
        {
            // This is checked before any connection is made.
            if (string.IsNullOrEmpty(sql)) throw new ArgumentNullException("sql");
            try
            {
                using (var connection = NewConnection())
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    SetParameters(command, args);
                    // The connection is opened only after the command text and parameters are set.
                    connection.Open();
                    return execute(command);
                }
            }
            catch (Exception ex)
            {
                // Only the SQL text is logged, not the argument values.
                Log?.Error(ex, "SQL failed: {0}", sql);
                throw;
            }
        }

        private void SetParameters(IDbCommand command, object[] args)
        {
            // Clearing comes first, so with null args the command runs with no parameters.
            command.Parameters.Clear();
            if (args == null)
                return;
            foreach (var arg in args)
                command.Parameters.Add(_adapter.Parameter(arg ?? DBNull.Value));
        }
    }
}
