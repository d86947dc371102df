/*
 * Data contracts for the audit log query, IBackupDataService.GetAuditLogs. The request filters by
 * a date range, a page and a set of user names, and the response carries a result code, an
 * optional total and the log entries. The serializer writes each property as an element with that
 * property's name, so renaming a property changes the message the server receives.
 */
using System;
using System.Runtime.Serialization;
using VALSAFEN.Contracts.Infiniscale.DataContracts.InfiniscaleApi.BackupServerService;

namespace VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs
{
    [DataContract]
    public class AuditLogRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        /// <summary>
        /// The dates, Page and OnPage are all nullable, so each filter and the paging can be left
        /// unset.
        /// </summary>
        [DataMember] public DateTime? DateFrom { get; set; }
        [DataMember] public DateTime? DateTo { get; set; }
        [DataMember] public int? Page { get; set; }
        [DataMember] public int? OnPage { get; set; }
        /// <summary>
        /// WithTotalCount is a plain bool that pairs with the nullable TotalCount of the response.
        /// </summary>
        [DataMember] public bool WithTotalCount { get; set; }
        [DataMember] public string[] Usernames { get; set; }
        [DataMember] public BackupMetadataServer BackupMetadataServer { get; set; }
    }

    [DataContract]
    public class AuditLogResponce
    {
        [DataMember] public ResponceResultEnum Result { get; set; }
        [DataMember] public int? TotalCount { get; set; }
        [DataMember] public AuditLog[] AuditLogs { get; set; }
    }

    [DataContract]
    public class AuditLog
    {
        [DataMember] public string Username { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public AuditLogAction Action { get; set; }
        [DataMember] public string ClientFilePath { get; set; }
        [DataMember] public string ClientFileName { get; set; }
        [DataMember] public DateTime DateUtc { get; set; }
        [DataMember] public string ProvidedClientIp { get; set; }
        [DataMember] public string DetectedClientIp { get; set; }
    }

    [DataContract]
    public enum ResponceResultEnum
    {
        /// <summary>
        /// Enum values travel by member name. Renaming or removing a member changes what is on the
        /// wire, and a name the client does not know makes the response fail to deserialize.
        /// </summary>
        [EnumMember] Success,
        [EnumMember] InvalidInputParameters,
        [EnumMember] InvalidUserNameOrPassword,
        [EnumMember] UnexpectedError,
    }

    [DataContract]
    public enum AuditLogAction
    {
        [EnumMember] OnlineRecovery,
        [EnumMember] OnlineSharing,
        [EnumMember] Recovery,
        [EnumMember] DeleteFolder,
        [EnumMember] DeleteFile,
        [EnumMember] DeleteFileVersion,
        [EnumMember] BrowseData,
        [EnumMember] SearchData,
    }
}
