/*
 * Produces protect.db's tables for a given version. ProtectedFiles gets the base columns plus
 * those of every VersionColumns entry at or below that version, and Config is added from 3.5.2.
 * ConvertProtectedData moves a file that still keeps one filePath column into the latest layout in
 * one transaction: it renames the old table, creates the new one, copies each row with the path
 * split, and drops the old table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Operations.Logger;

namespace VALSAFEN.Client.Core.DB.Schemas
{
    /// <summary>
    /// protect.db: the files already backed up. A file's path is kept as folder and name; files
    /// made before that kept it in one filePath column, which <see cref="ConvertProtectedData"/>
    /// splits.
    /// </summary>
    public class DbSchemaProtect : DbSchema
    {
        private const string UnsplitTable = "ProtectedFiles_unsplit";

        /// <summary>
        /// Each entry starts with the column name, which ConvertProtectedData takes as the text
        /// before the first space.
        /// </summary>
        private static readonly string[] BaseColumns =
        {
            "id INTEGER PRIMARY KEY AUTOINCREMENT",
            "folderPath TEXT NOT NULL",
            "fileName TEXT NOT NULL",
            "fileSize INTEGER NULL",
            "modified TIMESTAMP NULL",
            "fingerprint TEXT NULL",
            "protectedOn TIMESTAMP NULL"
        };

        /// <summary>The columns added by each version, as the upgrade steps add them.</summary>
        private static readonly Tuple<Version, string[]>[] VersionColumns =
        {
            Tuple.Create(new Version(3, 5, 0), new[] { "deleteDate TIMESTAMP NULL", "notificationDeletedSentOn TIMESTAMP NULL", "notificationUnchangedSentOn TIMESTAMP NULL" }),
            Tuple.Create(new Version(3, 5, 1), new[] { "notificationMoveToCloudSentOn TIMESTAMP NULL" })
        };

        private static readonly Version LatestVersion = new Version(3, 5, 2);

        protected override IEnumerable<string> Tables(Version version)
        {
            yield return CreateProtectedFiles(version);
            // Tables(3.5.1) gives ProtectedFiles alone; Config is created only from 3.5.2 on.
            if (version >= new Version(3, 5, 2))
                yield return "CREATE TABLE Config (cloudDeletedLastDate TIMESTAMP NOT NULL, cloudDeletedLastId INTEGER NOT NULL)";
        }

        private static string CreateProtectedFiles(Version version)
        {
            // For 3.5.0 the table gets the seven base columns plus deleteDate and the two
            // notification columns. A two-part version such as 3.5 compares lower than 3.5.0, so
            // it gets none of the added columns.
            var columns = BaseColumns.Concat(VersionColumns.Where(it => version >= it.Item1).SelectMany(it => it.Item2));
            return "CREATE TABLE ProtectedFiles (" + string.Join(", ", columns) + ")";
        }

        public bool IsFilePathColumnSplitted(IDatabase db)
        {
            return db.ColumnExists("ProtectedFiles", "folderPath") && db.ColumnExists("ProtectedFiles", "fileName");
        }

        /// <summary>
        /// Rebuilds an unsplit ProtectedFiles table with folderPath and fileName taken from
        /// filePath, keeping every other column the new table has; all in one transaction.
        /// </summary>
        public void ConvertProtectedData(IDatabase db, ILog log)
        {
            if (!db.ColumnExists("ProtectedFiles", "filePath"))
                return;

            var count = 0;
            using (var con = db.NewConnection())
            using (var com = con.CreateCommand())
            {
                con.Open();
                using (var tx = con.BeginTransaction())
                {
                    // The rename frees the name for the new table. Nothing is committed until
                    // every row is copied and the old table is dropped.
                    com.CommandText = "ALTER TABLE ProtectedFiles RENAME TO " + UnsplitTable;
                    com.ExecuteNonQuery();
                    com.CommandText = CreateProtectedFiles(LatestVersion);
                    com.ExecuteNonQuery();

                    // Columns of the old table outside this set, filePath among them, are not
                    // copied. The id column is in the set, so rows keep their ids.
                    var newColumns = new HashSet<string>(
                        BaseColumns.Concat(VersionColumns.SelectMany(it => it.Item2)).Select(it => it.Split(' ')[0]),
                        StringComparer.OrdinalIgnoreCase);
                    // All rows are read before any insert, because the inserts use the same
                    // command as the open reader.
                    var rows = new List<Dictionary<string, object>>();
                    com.CommandText = "SELECT * FROM " + UnsplitTable;
                    using (var reader = com.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                            for (int i = 0; i < reader.FieldCount; i++)
                                if (newColumns.Contains(reader.GetName(i)))
                                    row[reader.GetName(i)] = reader.GetValue(i);
                            // A null or non-text filePath counts as an empty path, giving an empty
                            // folder and an empty name.
                            var path = reader["filePath"] as string ?? string.Empty;
                            row["folderPath"] = FolderOf(path);
                            // From "/Users/a/doc.txt" the name is "doc.txt"; a path without a
                            // slash is kept whole as the name.
                            row["fileName"] = path.Substring(path.LastIndexOf('/') + 1);
                            rows.Add(row);
                        }
                    }

                    foreach (var row in rows)
                    {
                        // Each insert names only the columns that row has, so an old table lacking
                        // later columns still copies. The values follow the keys in the same
                        // order.
                        com.CommandText = string.Format("INSERT INTO ProtectedFiles ({0}) VALUES ({1})",
                            string.Join(", ", row.Keys), string.Join(", ", row.Keys.Select(it => "?")));
                        db.ExecuteNonQuery(com, row.Values.ToArray());
                        count++;
                    }

                    // The parameters left from the inserts are cleared so the DROP runs without
                    // any.
                    com.Parameters.Clear();
                    com.CommandText = "DROP TABLE " + UnsplitTable;
                    com.ExecuteNonQuery();
                    tx.Commit();
                }
            }
            log?.Info("Protected files converted to folder and name: {0}", count);
        }

        /// <summary>
        /// "/Users/a/doc.txt" gives "/Users/a", "/doc.txt" gives "/" and "doc.txt" gives "".
        /// </summary>
        private static string FolderOf(string path)
        {
            var slash = path.LastIndexOf('/');
            return slash < 0 ? string.Empty : slash == 0 ? "/" : path.Substring(0, slash);
        }
    }
}
