using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces
{
    /// <summary>The records of protect.db.</summary>
    public interface IProtectRepository
    {
        /// <summary>The record of the file at the path, or null when it was never backed up.</summary>
        IProtectRecord Find(string fullPath);

        /// <summary>Adds the record or replaces the one of the same file; the saved record has its id.</summary>
        IProtectRecord Save(IProtectRecord record);

        /// <summary>Drops the record of one file; true when there was one.</summary>
        bool Delete(string folderPath, string fileName);

        IEnumerable<IProtectRecord> All();

        /// <summary>Sets or clears the date the file was first seen gone.</summary>
        void SetDeleteDate(long id, DateTime? deleteDate);

        /// <summary>
        /// Where the reading of files deleted on the service stopped last time (Config table), or
        /// null before the first reading.
        /// </summary>
        Tuple<DateTime, long> GetCloudDeletedPosition();

        void SetCloudDeletedPosition(DateTime lastDate, long lastId);
    }
}
