#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.ClientServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class ClientInfo {
        
        public string UserName;
        
        public string ClrVersion;
        
        public int EntityID;
        
        public string InstallationDir;
        
        public string SystemName;
        
        public System.Guid InstallationId;
        
        public string IpAddress;
        
        public string OperatingSystem;
        
        public string OsCulture;
        
        public string OsServicePack;
        
        public string OsVersion;
        
        public long OsWinProductType;
        
        public long OsWinSuiteMask;
        
        public string PowerShellVersion;
        
        public int ProductBuildForEntityId;
        
        public string ProductBuildType;
        
        public string ProductName;
        
        public string ProductVersion;
        
        public OsBits OsBits;
        
        public OsType OsType;
        
        public string ApplicationVersion;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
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
    public class GetAuthenticationTokenRequest {
        
        public string Username;
        
        public string Password;
        
        public string IpProvidedByClient;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<AuthApps> AuthApps;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetAuthenticationTokenResult {
        
        public VALSAFEN.Contracts.Shared.ResultCode Result;
        
        public string Token;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class VerifyEncryptionKeyRequest {
        
        public string UserName;
        
        public string Password;
        
        public string EncryptionKeyHash;
        
        public string AuthenticationToken;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class VerifyEncryptionKeyResult {
        
        public MethodResultContract Result;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class VerifyPrivateKeyRequest {
        
        public string UserName;
        
        public string Password;
        
        public string PrivateKeyHash;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class VerifyPrivateKeyResult {
        
        public MethodResultContract Result;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class ApplicationUser {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetUserNotificationMessageRequest : SecureRequest {
    }
}

#pragma warning restore 1591
