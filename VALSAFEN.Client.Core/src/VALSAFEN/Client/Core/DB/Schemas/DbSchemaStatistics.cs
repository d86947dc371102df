/*
 * Describes statistics.db as a single BackupSessions table that is the same at every version. Each
 * row holds a session's start, an optional finish and four counters that start at zero.
 */
using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.DB.Schemas
{
    /// <summary>
    /// statistics.db: one row per backup session with its counters.
    /// </summary>
    public class DbSchemaStatistics : DbSchema
    {
        protected override IEnumerable<string> Tables(Version version)
        {
            yield return "CREATE TABLE BackupSessions (id INTEGER PRIMARY KEY AUTOINCREMENT, startedOn TIMESTAMP NOT NULL, finishedOn TIMESTAMP NULL, processedCount INTEGER NOT NULL DEFAULT 0, skippedCount INTEGER NOT NULL DEFAULT 0, failedCount INTEGER NOT NULL DEFAULT 0, uploadedBytes INTEGER NOT NULL DEFAULT 0)";
        }
    }
}
