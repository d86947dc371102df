#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.BackupDataServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AuditLogRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetReuploadFilesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetReuploadFilesPagedRequest))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class SecureRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UserName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Token;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="dorbevex.com", IsNullable=false)]
    public class AuthHeader : System.Web.Services.Protocols.SoapHeader {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MethodResult))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class MethodResultContract {
        
        public VALSAFEN.Contracts.Shared.ResultCode Code;
        
        public string Message;
        
        public bool Result;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class MethodResult : MethodResultContract {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class SystemInfo {
        
        public string SystemName;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class FolderInfo {
        
        public string Name;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class FileInfo {
        
        public FileItemType Type;
        
        public long FileID;
        
        public string Name;
        
        public long FileSize;
        
        public string SystemName;
        
        public string Path;
        
        public System.DateTime BackupDate;
        
        public long DeltaDetailsID;
        
        public string ClientFileHash;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> FileModifyDate;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class FileVersion {
        
        public long FileDetailsID;
        
        public long FileListID;
        
        public long DeltaDetailsID;
        
        public System.DateTime VersionDate;
        
        public long Size;
        
        public System.DateTime BackupDate;
        
        public long FileVersionID;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class ShareInfo {
        
        public int ShareID;
        
        public ShareType ShareType;
        
        public string Path;
        
        public string FileName;
        
        public System.DateTime ShareDate;
        
        public string ShareeEmail;
        
        public string ShareeName;
        
        public ShareeType ShareeType;
        
        public string Message;
        
        public string ShareName;
        
        public string SystemName;
        
        public long FileSize;
        
        public long FileID;
        
        public long FileVersionID;
        
        public string UserName;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetAccountUsedSpaceBySystemRequest {
        
        public string UserName;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetAccountUsedSpaceBySystemResult {
        
        public MethodResultContract MethodResult;
        
        public AccountUsedSpaceBySystemItem[] AccountUsedSpaceBySystemItems;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AccountUsedSpaceBySystemItem {
        
        public string SystemName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastBackupDate;
        
        public long UsedSpace;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AuditLogRequest : SecureRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateFrom;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateTo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Page;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> OnPage;
        
        public bool WithTotalCount;
        
        public string[] Usernames;
        
        public BackupMetadataServer BackupMetadataServer;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class BackupMetadataServer {
        
        public int BackupMetadataServerID;
        
        public int BackupClusterID;
        
        public string Code;
        
        public string DatabaseServer;
        
        public string DatabaseName;
        
        public string DatabaseUser;
        
        public string DatabasePassword;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MaintainedByBackupServerID;
        
        public string Notes;
        
        public BackupMetadataServerStatus Status;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AuditLogResponce {
        
        public ResponceResultEnum Result;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> TotalCount;
        
        public AuditLog[] AuditLogs;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AuditLog {
        
        public string Username;
        
        public string SystemName;
        
        public AuditLogAction Action;
        
        public string ClientFilePath;
        
        public string ClientFileName;
        
        public System.DateTime DateUtc;
        
        public string ProvidedClientIp;
        
        public string DetectedClientIp;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetBackupHistoryParameters {
        
        public string UserName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateFrom;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateTo;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class BackupHistoryItem {
        
        public string SystemName;
        
        public System.DateTime Date;
        
        public int FileCount;
        
        public long SizeInKB;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetReuploadFilesRequest : SecureRequest {
        
        public string SystemName;
        
        public long FileId;
        
        public int FilesCount;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetReuploadFilesResult {
        
        public GetReuploadFilesResultEnum Result;
        
        public ReuploadFileInfo[] Files;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class ReuploadFileInfo {
        
        public long Id;
        
        public string FileName;
        
        public ReuploadFileStatus Status;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetReuploadFilesPagedRequest : SecureRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetReuploadFilesPagedResult {
    }
}

#pragma warning restore 1591
