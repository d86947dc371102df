// Stand-in for the online backup service: the account-wide ids of backed-up files. FileStore numbers files per
// computer (system), but DeleteFilesInBulk names files by id alone, so the ids the stand-in gives out for it
// (Recovery.AdditionalInfo[].VListPK) carry a key of the system name in their upper 32 bits.
using System;

namespace ServiceStandIn.Backup
{
    public static class FileIds
    {
        public static long AccountWide(string system, long fileId) => ((long)SystemKey(system) << 32) | (fileId & 0xFFFFFFFFL);

        public static long FileIdOf(long accountWideId) => accountWideId & 0xFFFFFFFFL;

        public static bool IsOfSystem(long accountWideId, string system) => (accountWideId >> 32) == SystemKey(system);

        /// <summary>FNV-1a of the lower-cased name, 31 bits, so that ids stay positive.</summary>
        private static int SystemKey(string system)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (var c in (system ?? string.Empty).ToLowerInvariant())
                    hash = (hash ^ c) * 16777619;
                return (int)(hash & 0x7FFFFFFF);
            }
        }
    }
}
