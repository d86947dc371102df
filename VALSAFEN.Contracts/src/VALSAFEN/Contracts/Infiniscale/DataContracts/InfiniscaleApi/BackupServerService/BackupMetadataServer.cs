/*
 * Describes the metadata database server of a backup cluster as a data contract. It carries the
 * server's connection details, the backup server that maintains it, and its status.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.InfiniscaleApi.BackupServerService
{
    /// <summary>The metadata database server of a backup cluster.</summary>
    [DataContract]
    public class BackupMetadataServer
    {
        [DataMember] public int BackupMetadataServerID { get; set; }
        [DataMember] public int BackupClusterID { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string DatabaseServer { get; set; }
        [DataMember] public string DatabaseName { get; set; }
        [DataMember] public string DatabaseUser { get; set; }
        [DataMember] public string DatabasePassword { get; set; }
        /// <summary>
        /// Nullable, so the maintaining backup server may be absent.
        /// </summary>
        [DataMember] public int? MaintainedByBackupServerID { get; set; }
        [DataMember] public string Notes { get; set; }
        [DataMember] public BackupMetadataServerStatus Status { get; set; }
    }

    /// <summary>
    /// Unknown is 0, so a server whose status is never set or not sent reads as Unknown.
    /// </summary>
    [DataContract]
    public enum BackupMetadataServerStatus
    {
        [EnumMember] Unknown,
        [EnumMember] Dead,
        [EnumMember] Passive,
        [EnumMember] Active,
    }
}
