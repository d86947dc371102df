/*
 * Data contract of one shared file, which IBackupDataService.GetAccountShares2 returns in an
 * array. It records the shared file's identity, version, path, date and a message.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.BackupServer.FMS.RecoveryService
{
    /// <summary>A file the account shares with someone.</summary>
    [DataContract]
    public class ShareInfo
    {
        [DataMember] public long FileID { get; set; }
        [DataMember] public string FileName { get; set; }
        [DataMember] public long FileSize { get; set; }
        [DataMember] public long FileVersionID { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public DateTime ShareDate { get; set; }
    }
}
