/*
 * Data contracts of the backup data service. They cover the file, folder, system and version
 * entries that the browse and search operations of IBackupDataService return, the used-space and
 * re-upload queries, and the enums for item type and sort order. Each property is sent under its
 * own name, so the property names are part of the wire format.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Contracts.BackupServer.FMS.BackupDataService
{
    /// <summary>A file or folder as the backup server holds it.</summary>
    [DataContract]
    public class FileInfo
    {
        /// <summary>
        /// FileItemType has only two members, File and Folder, so one array can hold both kinds of
        /// entry and Type tells them apart.
        /// </summary>
        [DataMember] public FileItemType Type { get; set; }
        [DataMember] public long FileID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public long FileSize { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public DateTime BackupDate { get; set; }
        [DataMember] public long DeltaDetailsID { get; set; }
        [DataMember] public string ClientFileHash { get; set; }
        /// <summary>
        /// Unlike BackupDate, FileModifyDate is nullable, so an entry may have no modify date at
        /// all.
        /// </summary>
        [DataMember] public DateTime? FileModifyDate { get; set; }
    }

    [DataContract]
    public class FolderInfo
    {
        [DataMember] public string Name { get; set; }
    }

    [DataContract]
    public class SystemInfo
    {
        [DataMember] public string SystemName { get; set; }
    }

    [DataContract]
    public class FileVersion
    {
        [DataMember] public long FileDetailsID { get; set; }
        [DataMember] public long FileListID { get; set; }
        [DataMember] public long DeltaDetailsID { get; set; }
        [DataMember] public DateTime VersionDate { get; set; }
        [DataMember] public long Size { get; set; }
        [DataMember] public DateTime BackupDate { get; set; }
        [DataMember] public long FileVersionID { get; set; }
    }

    [DataContract]
    public class GetAccountUsedSpaceBySystemRequest
    {
        [DataMember] public string UserName { get; set; }
    }

    [DataContract]
    public class GetAccountUsedSpaceBySystemResult
    {
        [DataMember] public MethodResult MethodResult { get; set; }
        /// <summary>
        /// Contracts.AccountUsedSpaceBySystemItem resolves to the type in the nested
        /// BackupDataService.Contracts namespace, because name lookup finds that namespace before
        /// the top-level one.
        /// </summary>
        [DataMember] public List<Contracts.AccountUsedSpaceBySystemItem> AccountUsedSpaceBySystemItems { get; set; }
    }

    [DataContract]
    public class GetReuploadFilesRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public long FileId { get; set; }
        [DataMember] public int FilesCount { get; set; }
    }

    [DataContract]
    public class GetReuploadFilesResult
    {
        /// <summary>
        /// GetReuploadFilesResultEnum has the same four members as ResponceResultEnum and
        /// ProtectResultEnum, but each is a separate type. A value of one therefore needs an
        /// explicit conversion to be compared with another.
        /// </summary>
        [DataMember] public GetReuploadFilesResultEnum Result { get; set; }
        [DataMember] public List<ReuploadFileInfo> Files { get; set; }
    }

    [DataContract]
    public class ReuploadFileInfo
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string FileName { get; set; }
    }

    [DataContract]
    public enum FileItemType
    {
        [EnumMember] File,
        [EnumMember] Folder,
    }

    /// <summary>
    /// SortField and SortDirection are the sort arguments of GetAccountFilesAndFolders2,
    /// SearchFiles2 and SearchFilesEx.
    /// </summary>
    [DataContract]
    public enum SortField
    {
        [EnumMember] Name,
        [EnumMember] Size,
        [EnumMember] BackupDate,
    }

    [DataContract]
    public enum SortDirection
    {
        /// <summary>
        /// Ascending is the first member, so an unset SortDirection field is serialized as
        /// Ascending.
        /// </summary>
        [EnumMember] Ascending,
        [EnumMember] Descending,
    }

    [DataContract]
    public enum GetReuploadFilesResultEnum
    {
        [EnumMember] Success,
        [EnumMember] InvalidInputParameters,
        [EnumMember] InvalidUserNameOrPassword,
        [EnumMember] UnexpectedError,
    }
}
