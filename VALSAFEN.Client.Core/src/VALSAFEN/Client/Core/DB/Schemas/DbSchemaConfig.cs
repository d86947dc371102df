using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.DB.Schemas
{
    /// <summary>
    /// config.db: per-user settings as name/value pairs, and the backup set (the files and folders
    /// chosen for backup).
    /// </summary>
    public class DbSchemaConfig : DbSchema
    {
        protected override IEnumerable<string> Tables(Version version)
        {
            // value has no declared type, so each value keeps the type it was written with.
            yield return "CREATE TABLE userConfiguration (userName TEXT NOT NULL, name TEXT NOT NULL, value, updated TIMESTAMP NOT NULL, PRIMARY KEY (userName, name))";
            yield return "CREATE TABLE backupset (id INTEGER PRIMARY KEY AUTOINCREMENT, userName TEXT NOT NULL, fullPath TEXT NOT NULL, isDirectory INTEGER NOT NULL, added TIMESTAMP NOT NULL)";
        }
    }
}
