#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.UtilitiesReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.backupvendor.example/v2webservices/")]
    public class GetMetaDataAboutFilesToRecoverByFileNameRequest : SecureRequest {
        
        public FileToRecoverInfo[] FilesToRecover;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.backupvendor.example/v2webservices/")]
    public class FileToRecoverInfo {
        
        public string SystemName;
        
        public string FolderPath;
        
        public string ClientFileName;
        
        public System.DateTime ClientProtectDate;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.backupvendor.example/v2webservices/")]
    public class _RecoveryInfo {
        
        public string ClientFileName;
        
        public string ServerFileName;
        
        public long VListPK;
        
        public long DeltaPK;
        
        public bool IsCompressed;
    }
}

#pragma warning restore 1591
