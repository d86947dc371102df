/*
 * Contracts of the recovery service IRecover, which WebBinding reaches at BackupUrl plus
 * /RDSS/protect/recovervb/wsrecovervb.asmx. Its operations report the account's deleted files in
 * four ways: paged entries with file name and folder, a paged list of ids, the highest deleted id,
 * and one unpaged call that returns strings. The paged requests carry credentials inside the
 * request object.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Contracts.BackupServer.RDSS
{
    [DataContract]
    public class GetDeletedFilesListPagedRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        [DataMember] public string SystemName { get; set; }
        /// <summary>
        /// LastDeletedDate and LastIid have matching fields in GetDeletedFilesListPagedResult, next
        /// to IsLastPage. The values that end one page can therefore be sent as the start of the
        /// next.
        /// </summary>
        [DataMember] public DateTime? LastDeletedDate { get; set; }
        [DataMember] public long LastIid { get; set; }
        [DataMember] public int PageSize { get; set; }
    }

    [DataContract]
    public class GetDeletedFilesListPagedResult
    {
        [DataMember] public MethodResult Result { get; set; }
        [DataMember] public long LastIid { get; set; }
        [DataMember] public DateTime? LastDeletedDate { get; set; }
        [DataMember] public bool IsLastPage { get; set; }
        /// <summary>
        /// DelitedFiles, spelled as it stands, is the element name on the wire, so it must keep
        /// this spelling to match the server.
        /// </summary>
        [DataMember] public List<DeletedFileInfo> DelitedFiles { get; set; }
    }

    [DataContract]
    public class DeletedFileInfo
    {
        [DataMember] public string FileName { get; set; }
        [DataMember] public string FolderPath { get; set; }
    }

    [DataContract]
    public class GetDeletedListPagedRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        /// <summary>
        /// DeletedFileDetailsStartId pairs with MaxDeletedFileDetailsId in the result, so a later
        /// request can start from the highest id already returned.
        /// </summary>
        [DataMember] public long DeletedFileDetailsStartId { get; set; }
        [DataMember] public int PageSize { get; set; }
    }

    [DataContract]
    public class GetDeletedListPagedResult
    {
        [DataMember] public MethodResult Result { get; set; }
        [DataMember] public string ServerErrorInfo { get; set; }
        [DataMember] public long MaxDeletedFileDetailsId { get; set; }
        /// <summary>
        /// The ids come back as strings, not longs, and ServerErrorInfo carries text alongside the
        /// MethodResult.
        /// </summary>
        [DataMember] public List<string> DeletedFilesIds { get; set; }
    }

    [DataContract]
    public class GetMaxDeletedFileIdRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
    }

    [DataContract]
    public class GetMaxDeletedFileIdResult
    {
        [DataMember] public MethodResult Result { get; set; }
        [DataMember] public string ServerErrorInfo { get; set; }
        /// <summary>
        /// GetMaxDeletedFileId needs only credentials and returns both the highest id and the
        /// latest deletion date, which may be null.
        /// </summary>
        [DataMember] public long MaxDeletedFileId { get; set; }
        [DataMember] public DateTime? LastDeletedDate { get; set; }
    }

    /// <summary>The recovery service of a backup server: what was deleted on the client since a point.</summary>
    [System.ServiceModel.ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IRecover
    {
        [System.ServiceModel.OperationContract]
        GetDeletedFilesListPagedResult GetDeletedFilesListPaged(GetDeletedFilesListPagedRequest request);

        /// <summary>
        /// GetDeletedList2 is the only operation here with separate arguments. It returns a bool
        /// plus out data, an out error description and an out trace. Its parameter names are
        /// message element names, so argStrUsernme must stay as written.
        /// </summary>
        [System.ServiceModel.OperationContract]
        bool GetDeletedList2(long argLngId, string argStrUsernme, out string[] arrStrDeletedListData, out string argOutStrErrorDesc, out string argOutStrTrace, string password, string token);

        [System.ServiceModel.OperationContract]
        GetDeletedListPagedResult GetDeletedListPaged(GetDeletedListPagedRequest request);

        [System.ServiceModel.OperationContract]
        GetMaxDeletedFileIdResult GetMaxDeletedFileId(GetMaxDeletedFileIdRequest request);
    }
}
