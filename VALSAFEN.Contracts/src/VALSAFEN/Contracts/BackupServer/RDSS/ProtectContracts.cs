/*
 * Contracts of the backup server's protect service, IProtectSvc, which WebBinding reaches at
 * BackupUrl plus /RDSS/protect/protect/wsprotect.asmx. Protect sends each file with its
 * client-side and server-side names, sizes and an optional baseline. ProtectByHash sends only the
 * client-side data and the hash. Each result holds a call-level result plus one status per file,
 * keyed by Index.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.BackupServer.RDSS
{
    /// <summary>Registers uploaded files as protected (backed up) versions.</summary>
    [DataContract]
    public class ProtectRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public DateTime ClientProtectDate { get; set; }
        [DataMember] public ProtectFileInfo[] Files { get; set; }
    }

    [DataContract]
    public class ProtectFileInfo
    {
        /// <summary>
        /// Index is the only link between this entry and its entry in ProtectResult.Files, which
        /// carries the same number. Duplicate indexes within one request would make that match
        /// ambiguous.
        /// </summary>
        [DataMember] public int Index { get; set; }
        [DataMember] public string ClientFileName { get; set; }
        [DataMember] public string ClientFolderPath { get; set; }
        [DataMember] public long ClientFileSize { get; set; }
        /// <summary>
        /// The property name, spelled as it stands, is the element name on the wire, so it has to
        /// match the server's name exactly.
        /// </summary>
        [DataMember] public DateTime ClientFileMofifyDateUtc { get; set; }
        [DataMember] public string ClientFileHash { get; set; }
        /// <summary>
        /// ServerBaselineId may be null. ProtectFileStatus has a BaselineNotFound member for files
        /// whose baseline the server reports as missing.
        /// </summary>
        [DataMember] public long? ServerBaselineId { get; set; }
        [DataMember] public string ClientBaselineFileHash { get; set; }
        [DataMember] public string ServerFileName { get; set; }
        [DataMember] public string ServerFolderPath { get; set; }
        [DataMember] public long ServerFileSize { get; set; }
        [DataMember] public int ServerFileCrc { get; set; }
        [DataMember] public BackupType BackupType { get; set; }
    }

    [DataContract]
    public class ProtectResult
    {
        [DataMember] public ProtectResultEnum Result { get; set; }
        [DataMember] public ProtectFileInfoResult[] Files { get; set; }
    }

    [DataContract]
    public class ProtectFileInfoResult
    {
        [DataMember] public int Index { get; set; }
        [DataMember] public long? BaselineId { get; set; }
        [DataMember] public ProtectFileStatus Status { get; set; }
        /// <summary>
        /// ErrorMessage is plain text beside Status. The enum, not the text, is what code can
        /// branch on.
        /// </summary>
        [DataMember] public string ErrorMessage { get; set; }
    }

    /// <summary>Registers files the service may already hold, by their hash, so unchanged data is not uploaded again.</summary>
    [DataContract]
    public class ProtectByHashRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public DateTime ClientProtectDate { get; set; }
        [DataMember] public ProtectByHashFileInfo[] Files { get; set; }
    }

    [DataContract]
    public class ProtectByHashFileInfo
    {
        [DataMember] public int Index { get; set; }
        [DataMember] public string ClientFileName { get; set; }
        [DataMember] public string ClientFolderPath { get; set; }
        [DataMember] public long ClientFileSize { get; set; }
        [DataMember] public DateTime ClientFileMofifyDateUtc { get; set; }
        [DataMember] public string ClientFileHash { get; set; }
        [DataMember] public BackupType BackupType { get; set; }
    }

    [DataContract]
    public class ProtectByHashResult
    {
        [DataMember] public ProtectResultEnum Result { get; set; }
        [DataMember] public ProtectByHashFileInfoResult[] Files { get; set; }
    }

    [DataContract]
    public class ProtectByHashFileInfoResult
    {
        [DataMember] public int Index { get; set; }
        [DataMember] public ProtectByHashFileStatus Status { get; set; }
        [DataMember] public long? BaselineId { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
    }

    [DataContract]
    public enum BackupType
    {
        /// <summary>
        /// Undefined is the first member and so the zero value. A ProtectFileInfo or
        /// ProtectByHashFileInfo built without setting BackupType sends Undefined.
        /// </summary>
        [EnumMember] Undefined,
        [EnumMember] FileAndFoldersBackup,
        [EnumMember] AdvancedFoldersBackup,
        [EnumMember] MsSqlServerBackup,
        [EnumMember] ExchangeBackup,
        [EnumMember] BareMetalBackup,
    }

    [DataContract]
    public enum ProtectByHashFileStatus
    {
        /// <summary>
        /// Error is first here, so an unset Status reads as Error. In ProtectFileStatus below, the
        /// zero value is Success instead.
        /// </summary>
        [EnumMember] Error,
        [EnumMember] Protected,
        [EnumMember] Unchanged,
        [EnumMember] HashNotFound,
    }

    [DataContract]
    public enum ProtectFileStatus
    {
        /// <summary>
        /// The zero value is Success, so a default-constructed ProtectFileInfoResult reports
        /// success until Status is set.
        /// </summary>
        [EnumMember] Success,
        [EnumMember] Error,
        [EnumMember] FileNotProperlyUploaded,
        [EnumMember] BaselineNotFound,
    }

    [DataContract]
    public enum ProtectResultEnum
    {
        /// <summary>
        /// ProtectResultEnum is the outcome of the whole call. Per-file outcomes are only in the
        /// Files arrays of the results.
        /// </summary>
        [EnumMember] Success,
        [EnumMember] InvalidInputParameters,
        [EnumMember] InvalidUserNameOrPassword,
        [EnumMember] UnexpectedError,
    }

    /// <summary>The protect service of a backup server.</summary>
    [System.ServiceModel.ServiceContract(Namespace = "http://www.mirinix.com.au/protect/")]
    public interface IProtectSvc
    {
        /// <summary>
        /// Both operations take one request object and return one result object, so each message
        /// body carries the whole request and the whole result.
        /// </summary>
        [System.ServiceModel.OperationContract]
        ProtectResult Protect(ProtectRequest request);

        [System.ServiceModel.OperationContract]
        ProtectByHashResult ProtectByHash(ProtectByHashRequest request);
    }
}
