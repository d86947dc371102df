using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.DB.Schemas
{
    /// <summary>
    /// The tables of one database file as they stood at a given version. Every file carries a
    /// one-row dbversion table that upgrade steps read and move forward.
    /// </summary>
    public abstract class DbSchema
    {
        /// <summary>
        /// Creates the tables of the given version and records that version, all in one
        /// transaction.
        /// </summary>
        public void Generate(IDatabase db, Version version)
        {
            if (db == null) throw new ArgumentNullException("db");
            if (version == null) throw new ArgumentNullException("version");

            using (var con = db.NewConnection())
            using (var com = con.CreateCommand())
            {
                con.Open();
                using (var tx = con.BeginTransaction())
                {
                    com.CommandText = "CREATE TABLE dbversion (version TEXT NOT NULL, updated TIMESTAMP NOT NULL)";
                    com.ExecuteNonQuery();
                    foreach (var sql in Tables(version))
                    {
                        com.CommandText = sql;
                        com.ExecuteNonQuery();
                    }
                    com.CommandText = "INSERT INTO dbversion (version, updated) VALUES (?, CURRENT_TIMESTAMP)";
                    db.ExecuteNonQuery(com, version.ToString());
                    tx.Commit();
                }
            }
        }

        /// <summary>The CREATE statements of the file's own tables at the given version.</summary>
        protected abstract IEnumerable<string> Tables(Version version);
    }
}
