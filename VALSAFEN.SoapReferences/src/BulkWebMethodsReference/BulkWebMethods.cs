namespace VALSAFEN.SoapReferences.BulkWebMethodsReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/backup/v2ws/")]
    public enum deletePackage {
        
        /// <remarks/>
        success,
        
        /// <remarks/>
        AuthFailed,
        
        /// <remarks/>
        PackageFileNotFound,
        
        /// <remarks/>
        UndefinedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void PreparePackagedFilesForProtectionCompletedEventHandler(object sender, PreparePackagedFilesForProtectionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void deletePackageFileCompletedEventHandler(object sender, deletePackageFileCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/backup/v2ws/")]
    public enum extractStatus {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        AuthFailed,
        
        /// <remarks/>
        PackageNotFoundError,
        
        /// <remarks/>
        PackageSizeError,
        
        /// <remarks/>
        UnzipPackageError,
        
        /// <remarks/>
        DbNotFoundError,
        
        /// <remarks/>
        MetadataReadError,
        
        /// <remarks/>
        ExtractedFileError,
        
        /// <remarks/>
        UndefinedError,
    }
}
