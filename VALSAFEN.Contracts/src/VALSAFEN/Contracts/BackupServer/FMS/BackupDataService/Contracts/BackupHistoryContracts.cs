/*
 * Data contracts of the backup history and per-system used-space queries: the history parameters,
 * one history item per backup, and one space item per system.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts
{
    [DataContract]
    public class AccountUsedSpaceBySystemItem
    {
        [DataMember] public string SystemName { get; set; }
        /// <summary>
        /// LastBackupDate is nullable, so a system may have no backup date. UsedSpace carries no
        /// unit in its name, unlike SizeInKB below.
        /// </summary>
        [DataMember] public DateTime? LastBackupDate { get; set; }
        [DataMember] public long UsedSpace { get; set; }
    }

    [DataContract]
    public class GetBackupHistoryParameters
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public DateTime? DateFrom { get; set; }
        [DataMember] public DateTime? DateTo { get; set; }
    }

    [DataContract]
    public class BackupHistoryItem
    {
        [DataMember] public string SystemName { get; set; }
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public int FileCount { get; set; }
        [DataMember] public long SizeInKB { get; set; }
    }
}
