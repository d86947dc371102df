#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.RecoverReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDeletedFilesListPagedRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDeletedListPagedRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetMaxDeletedFileIdRequest))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class SecureRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UserName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Token;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class GetDeletedFilesListPagedRequest : SecureRequest {
        
        public string SystemName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastDeletedDate;
        
        public long LastIid;
        
        public int PageSize;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class GetDeletedFilesListPagedResult {
        
        public MethodResultContract Result;
        
        public long LastIid;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastDeletedDate;
        
        public bool IsLastPage;
        
        public DeletedFileInfo[] DelitedFiles;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class DeletedFileInfo {
        
        public string FileName;
        
        public string FolderPath;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class GetDeletedListPagedRequest : SecureRequest {
        
        public long DeletedFileDetailsStartId;
        
        public int PageSize;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class GetDeletedListPagedResult {
        
        public MethodResultContract Result;
        
        public string ServerErrorInfo;
        
        public long MaxDeletedFileDetailsId;
        
        public string[] DeletedFilesIds;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class GetMaxDeletedFileIdRequest : SecureRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class GetMaxDeletedFileIdResult {
        
        public MethodResultContract Result;
        
        public string ServerErrorInfo;
        
        public long MaxDeletedFileId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastDeletedDate;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class MethodResultContract {
        
        public VALSAFEN.Contracts.Shared.ResultCode Code;
        
        public string Message;
        
        public bool Result;
    }
}

#pragma warning restore 1591
