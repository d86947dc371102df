/*
 * Reads and writes ProtectedFiles rows through IProtectRepositoryDatabase with positional
 * parameters, and keeps the read position of the service's deleted-file list in the Config table.
 * Each write method takes the same lock, so Save's look-up-then-write and
 * SetCloudDeletedPosition's update-or-insert are not interleaved by other writes on this instance.
 * Reads take no lock, and Read maps each row back with its dates marked as UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;

namespace VALSAFEN.Client.Core.DB.Repositories.Protect
{
    /// <summary>
    /// The ProtectedFiles table of protect.db. Writes are serialized, since the engine's workers
    /// save records at the same time.
    /// </summary>
    public class ProtectRepository : IProtectRepository
    {
        /// <summary>
        /// Read looks up these same names, and Find and All both select them.
        /// </summary>
        private const string Columns =
            "id, folderPath, fileName, fileSize, modified, fingerprint, protectedOn, deleteDate";

        private readonly IProtectRepositoryDatabase database;
        private readonly object writeSync = new object();

        public ProtectRepository(IProtectRepositoryDatabase database)
        {
            if (database == null)
                throw new ArgumentNullException(nameof(database));
            this.database = database;
        }

        public IProtectRecord Find(string fullPath)
        {
            // Split throws ArgumentNullException on a null or empty path before any query runs.
            var split = ProtectRecord.Split(fullPath);
            var row = database.ExecuteQueryOne(
                "SELECT " + Columns + " FROM ProtectedFiles WHERE folderPath = ? AND fileName = ?",
                split.Item1, split.Item2);
            return row == null ? null : Read(row);
        }

        public IProtectRecord Save(IProtectRecord record)
        {
            if (record == null)
                throw new ArgumentNullException(nameof(record));

            // Works on a copy, so the caller's record is not changed and the returned one carries
            // the id.
            var saved = new ProtectRecord(record);
            lock (writeSync)
            {
                // Whether a row with this folder and name exists decides between update and
                // insert. Doing both inside the lock stops two saves of the same new file from
                // inserting it twice.
                var id = database.ExecuteScalar<long?>(
                    "SELECT id FROM ProtectedFiles WHERE folderPath = ? AND fileName = ?",
                    saved.FolderPath, saved.FileName);
                if (id.HasValue)
                {
                    database.ExecuteNonQuery(
                        "UPDATE ProtectedFiles SET fileSize = ?, modified = ?, fingerprint = ?, protectedOn = ?, deleteDate = ? WHERE id = ?",
                        saved.Size, saved.Modified, saved.Fingerprint, saved.ProtectedOn, saved.DeleteDate, id.Value);
                    saved.Id = id.Value;
                }
                else
                {
                    database.ExecuteNonQuery(
                        "INSERT INTO ProtectedFiles (folderPath, fileName, fileSize, modified, fingerprint, protectedOn, deleteDate) VALUES (?, ?, ?, ?, ?, ?, ?)",
                        saved.FolderPath, saved.FileName, saved.Size, saved.Modified, saved.Fingerprint, saved.ProtectedOn, saved.DeleteDate);
                    // The new row's id is read back by the same folder and name.
                    saved.Id = database.ExecuteScalar<long>(
                        "SELECT id FROM ProtectedFiles WHERE folderPath = ? AND fileName = ?",
                        saved.FolderPath, saved.FileName);
                }
            }
            return saved;
        }

        public bool Delete(string folderPath, string fileName)
        {
            lock (writeSync)
            {
                // Returns true when at least one row was removed; a pair with no row gives false.
                return database.ExecuteNonQuery(
                    "DELETE FROM ProtectedFiles WHERE folderPath = ? AND fileName = ?", folderPath, fileName) > 0;
            }
        }

        public IEnumerable<IProtectRecord> All()
        {
            // ToList runs the query to its end before returning, so the rows are read once, in id
            // order.
            return database.ExecuteQuery("SELECT " + Columns + " FROM ProtectedFiles ORDER BY id")
                .Select(Read)
                .ToList();
        }

        public void SetDeleteDate(long id, DateTime? deleteDate)
        {
            lock (writeSync)
            {
                // An id with no row updates nothing, and this method raises no error for it.
                database.ExecuteNonQuery("UPDATE ProtectedFiles SET deleteDate = ? WHERE id = ?", deleteDate, id);
            }
        }

        public Tuple<DateTime, long> GetCloudDeletedPosition()
        {
            // Reads the first row Config returns. With no row yet, as before the first
            // SetCloudDeletedPosition, the result is null.
            var row = database.ExecuteQueryOne("SELECT cloudDeletedLastDate, cloudDeletedLastId FROM Config");
            return row == null
                ? null
                : Tuple.Create(row.As<DateTime>("cloudDeletedLastDate"), row.As<long>("cloudDeletedLastId"));
        }

        public void SetCloudDeletedPosition(DateTime lastDate, long lastId)
        {
            lock (writeSync)
            {
                // Updates every Config row, and inserts a row only when none was changed, so
                // writes through this method leave a single row.
                if (database.ExecuteNonQuery("UPDATE Config SET cloudDeletedLastDate = ?, cloudDeletedLastId = ?", lastDate, lastId) == 0)
                {
                    database.ExecuteNonQuery("INSERT INTO Config (cloudDeletedLastDate, cloudDeletedLastId) VALUES (?, ?)", lastDate, lastId);
                }
            }
        }

        private static ProtectRecord Read(DatabaseRow row)
        {
            return new ProtectRecord
            {
                Id = row.As<long>("id"),
                FolderPath = row.As<string>("folderPath"),
                FileName = row.As<string>("fileName"),
                Size = row.As<long>("fileSize"),
                Modified = AsUtc(row.As<DateTime>("modified")),
                Fingerprint = row.As<string>("fingerprint"),
                ProtectedOn = AsUtc(row.As<DateTime?>("protectedOn")),
                DeleteDate = AsUtc(row.As<DateTime?>("deleteDate"))
            };
        }

        /// <summary>
        /// SpecifyKind relabels the stored value as UTC without shifting it, so the record's dates
        /// compare directly with other UTC times.
        /// </summary>
        private static DateTime AsUtc(DateTime value) => DateTime.SpecifyKind(value, DateTimeKind.Utc);

        private static DateTime? AsUtc(DateTime? value) => value.HasValue ? AsUtc(value.Value) : (DateTime?)null;
    }
}
