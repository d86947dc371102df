/*
 * Contracts of IUtilities, which WebBinding reaches at BackupUrl plus
 * /RDSS/protect/utilities.asmx. It finds where file versions lie for recovery, either by input
 * strings or by file name and protect date, and it deletes files in bulk. The string-based
 * recovery lookup exists as a synchronous operation and as a Begin/End pair that describe the same
 * exchange.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VALSAFEN.Contracts.BackupServer.RDSS
{
    /// <summary>Where a file version lies on the backup server, for its download.</summary>
    [DataContract]
    public class Recovery
    {
        [DataMember] public string DownLoadPath { get; set; }
        [DataMember] public string VSystemName { get; set; }
        [DataMember] public string FileName { get; set; }
        [DataMember] public string FileIdAndDeltaId { get; set; }
        [DataMember] public bool IsReplica { get; set; }
        /// <summary>
        /// AdditionalInfo gives per-file details of a Recovery entry: client and server names, the
        /// two keys and whether the stored file is compressed.
        /// </summary>
        [DataMember] public _RecoveryInfo[] AdditionalInfo { get; set; }
    }

    [DataContract]
    public class _RecoveryInfo
    {
        [DataMember] public string ClientFileName { get; set; }
        [DataMember] public string ServerFileName { get; set; }
        [DataMember] public long VListPK { get; set; }
        [DataMember] public long DeltaPK { get; set; }
        [DataMember] public bool IsCompressed { get; set; }
    }

    [DataContract]
    public class GetMetaDataAboutFilesToRecoverByFileNameRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Token { get; set; }
        [DataMember] public FileToRecoverInfo[] FilesToRecover { get; set; }
    }

    [DataContract]
    public class FileToRecoverInfo
    {
        [DataMember] public string SystemName { get; set; }
        [DataMember] public string FolderPath { get; set; }
        [DataMember] public string ClientFileName { get; set; }
        /// <summary>
        /// ClientProtectDate has the same name and type as the field in ProtectRequest.
        /// </summary>
        [DataMember] public DateTime ClientProtectDate { get; set; }
    }

    /// <summary>
    /// CollectionDataContract with ItemName "string" writes each item as an element named string,
    /// and the contract name defaults to the class name, ArrayOfString.
    /// </summary>
    [CollectionDataContract(ItemName = "string")]
    public class ArrayOfString : List<string>
    {
    }

    /// <summary>The utilities service of a backup server: recovery metadata and bulk deletion.</summary>
    [System.ServiceModel.ServiceContract(Namespace = "http://www.backupvendor.example/v2webservices/")]
    public interface IUtilities
    {
        /// <summary>
        /// With AsyncPattern set, WCF pairs this Begin method with the End method below by name.
        /// The End method needs no OperationContract. Begin takes the input parameters, with
        /// callback and state last. End returns the Recovery array and the out errorMessage, with
        /// the IAsyncResult last.
        /// </summary>
        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        IAsyncResult BegingetMetaDataAboutFilesToRecover(ArrayOfString strarrInp, string timeofrecovery, string uname, string password, string token, bool useReplicaData, AsyncCallback callback, object asyncState);

        Recovery[] EndgetMetaDataAboutFilesToRecover(out string errorMessage, IAsyncResult asyncResult);

        /// <summary>
        /// DeleteFilesInBulk returns only a bool, with no error text, so a failure gives no reason.
        /// </summary>
        [System.ServiceModel.OperationContract]
        bool DeleteFilesInBulk(string[] vbkpk, string uname, string password, string token, string clientIp);

        /// <summary>
        /// This is the synchronous form of the Begin/End pair. On a client contract WCF lets both
        /// forms sit side by side, so their parameters have to describe the same message.
        /// </summary>
        [System.ServiceModel.OperationContract]
        Recovery[] getMetaDataAboutFilesToRecover(ArrayOfString strarrInp, string timeofrecovery, string uname, string password, out string errorMessage, string token, bool useReplicaData);

        [System.ServiceModel.OperationContract]
        Recovery[] GetMetaDataAboutFilesToRecoverByFileName(GetMetaDataAboutFilesToRecoverByFileNameRequest request);
    }
}
