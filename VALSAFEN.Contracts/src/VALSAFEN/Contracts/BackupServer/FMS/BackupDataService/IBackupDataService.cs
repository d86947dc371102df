/*
 * WCF contract of the backup data service. WebBinding maps it to BackupUrl plus
 * /FMS/BackupDataService/BackupDataService.asmx, and CreateWebService builds a SOAP 1.2 client for
 * it. Most operations return a MethodResult and hand their data back through out parameters, which
 * WCF reads from the response message. Credentials travel as userName, password and token
 * arguments on every call except those that take a single request object. Parameter names become
 * element names in the message, so they must stay as the server expects them.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Contracts.BackupServer.FMS.BackupDataService
{
    /// <summary>
    /// The backup data service of the file management server: what the account holds there
    /// (systems, folders, files, versions, shares, history, audit) and where to recover it from.
    /// </summary>
    [ServiceContract(Namespace = "dorbevex.com")]
    public interface IBackupDataService
    {
        /// <summary>
        /// startIndex and pageSize choose the page. totalCount comes back as an out value, so the
        /// caller can work out how many pages there are.
        /// </summary>
        [OperationContract]
        MethodResult GetAccountFilesAndFolders2(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex,
            int pageSize, out int totalCount, out FileInfo[] wcfItems, string token, string clientIp);

        [OperationContract]
        MethodResult GetAccountFolders(string userName, string password, string systemName, string path, out FolderInfo[] wcfFolders, string token, string clientIp);

        [OperationContract]
        MethodResult GetAccountShares2(string userName, string password, out RecoveryService.ShareInfo[] wcfShares, string token);

        [OperationContract]
        MethodResult GetAccountSystems2(string userName, string password, out SystemInfo[] wcfSystems, string token, string clientIp);

        [OperationContract]
        GetAccountUsedSpaceBySystemResult GetAccountUsedSpaceBySystem(GetAccountUsedSpaceBySystemRequest wcfRequest);

        [OperationContract]
        AuditLogs.AuditLogResponce GetAuditLogs(AuditLogs.AuditLogRequest wcfRequest);

        /// <summary>
        /// GetBackupHistory takes no credential arguments: the user is named only inside the
        /// parameters object. The items come back as an out List rather than an array.
        /// </summary>
        [OperationContract]
        MethodResult GetBackupHistory(Contracts.GetBackupHistoryParameters getBackupHistoryParameters, out List<Contracts.BackupHistoryItem> backupHistory);

        [OperationContract]
        MethodResult GetFileVersions2(string userName, string password, long fileID, out FileVersion[] wcfFileVersions, string token, string clientIp);

        /// <summary>
        /// Both size and count come back as out values. The size is in KB, as its name states.
        /// </summary>
        [OperationContract]
        MethodResult GetFolderSize(string userName, string password, string systemName, string path, out long folderSizeInKB, out int fileCount, string token);

        /// <summary>
        /// Unlike its neighbours, GetRecoveryData returns a ResultCode, with the error text in an
        /// out string. Its password and token come after the out parameters.
        /// </summary>
        [OperationContract]
        ResultCode GetRecoveryData(long fileListID, long deltaID, string userName, int maxRowCount, out string[] recoveryData, out string errorMessage, string password, string token);

        [OperationContract]
        GetReuploadFilesResult GetReuploadFiles(GetReuploadFilesRequest wcfRequest);

        [OperationContract]
        MethodResult GetVersionInfo(string userName, string password, long fileID, long fileVersionID, out FileInfo wcfFileInfo, string token, string clientIp);

        [OperationContract]
        MethodResult SearchFiles2(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, SortField sortField,
            SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out FileInfo[] wcfItems, string token, string clientIp);

        /// <summary>
        /// SearchFilesEx adds a file type filter, a size range in KB and a backup date range to
        /// what SearchFiles2 takes. Each bound is nullable, so either end of a range can be left
        /// open.
        /// </summary>
        [OperationContract]
        MethodResult SearchFilesEx(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, string fileTypes,
            long? fileSizeInKbFrom, long? fileSizeInKbTo, DateTime? backupDateFrom, DateTime? backupDateTo, SortField sortField,
            SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out FileInfo[] wcfItems, string token, string clientIp);
    }
}
