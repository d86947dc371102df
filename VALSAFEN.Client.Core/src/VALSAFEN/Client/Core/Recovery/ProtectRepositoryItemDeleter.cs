using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;

namespace VALSAFEN.Client.Core.Recovery
{
    /// <summary>
    /// Forgets files deleted from the service in protect.db, when they are this computer's, so that
    /// the next backup uploads them again.
    /// </summary>
    public class ProtectRepositoryItemDeleter
    {
        private readonly Func<IProtectRepository> repository;

        public ProtectRepositoryItemDeleter(Func<IProtectRepository> repository)
        {
            this.repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public string CurrentSystemName { get; set; }

        /// <summary>Returns how many records were dropped.</summary>
        public int DeleteItems(string systemName, IEnumerable<string> fullPaths)
        {
            if (!string.Equals(systemName, CurrentSystemName, StringComparison.OrdinalIgnoreCase))
                return 0;
            var records = repository();
            return fullPaths.Select(ProtectRecord.Split).Count(p => records.Delete(p.Item1, p.Item2));
        }
    }
}
