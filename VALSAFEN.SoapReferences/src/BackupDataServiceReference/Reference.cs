#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.BackupDataServiceReference {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum GetReuploadFilesResultEnum {
        
        Success,
        
        InvalidInputParameters,
        
        InvalidUserNameOrPassword,
        
        UnexpectedError,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ResponceResultEnum {
        
        Success,
        
        InvalidInputParameters,
        
        InvalidUserNameOrPassword,
        
        UnexpectedError,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum AuditLogAction {
        
        OnlineRecovery,
        
        OnlineSharing,
        
        Recovery,
        
        DeleteFolder,
        
        DeleteFile,
        
        DeleteFileVersion,
        
        BrowseData,
        
        SearchData,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountFilesAndFolders2CompletedEventHandler(object sender, GetAccountFilesAndFolders2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountFilesAndFoldersCompletedEventHandler(object sender, GetAccountFilesAndFoldersCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountFoldersCompletedEventHandler(object sender, GetAccountFoldersCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountShares2CompletedEventHandler(object sender, GetAccountShares2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountSharesCompletedEventHandler(object sender, GetAccountSharesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountSystems2CompletedEventHandler(object sender, GetAccountSystems2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountSystemsCompletedEventHandler(object sender, GetAccountSystemsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountUsedSpace2CompletedEventHandler(object sender, GetAccountUsedSpace2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountUsedSpaceBySystemCompletedEventHandler(object sender, GetAccountUsedSpaceBySystemCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountUsedSpaceCompletedEventHandler(object sender, GetAccountUsedSpaceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAuditLogsCompletedEventHandler(object sender, GetAuditLogsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetBackupHistoryCompletedEventHandler(object sender, GetBackupHistoryCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetFileVersions2CompletedEventHandler(object sender, GetFileVersions2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetFileVersionsCompletedEventHandler(object sender, GetFileVersionsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetFolderSizeCompletedEventHandler(object sender, GetFolderSizeCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetRecoveryDataCompletedEventHandler(object sender, GetRecoveryDataCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetReuploadFilesCompletedEventHandler(object sender, GetReuploadFilesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetReuploadFilesPagedCompletedEventHandler(object sender, GetReuploadFilesPagedCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetVersionInfoCompletedEventHandler(object sender, GetVersionInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum FileItemType {
        
        File,
        
        Folder,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupMetadataServerStatus {
        
        Unknown,
        
        Dead,
        
        Passive,
        
        Active,
    }
}

#pragma warning restore 1591
