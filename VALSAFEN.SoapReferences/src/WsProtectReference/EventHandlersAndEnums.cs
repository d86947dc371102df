namespace VALSAFEN.SoapReferences.WsProtectReference {
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.mirinix.com.au/protect/")]
    public enum BackupType {
        
        Undefined,
        
        FileAndFoldersBackup,
        
        AdvancedFoldersBackup,
        
        MsSqlServerBackup,
        
        ExchangeBackup,
        
        BareMetalBackup,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void ProtectByHashCompletedEventHandler(object sender, ProtectByHashCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.mirinix.com.au/protect/")]
    public enum ProtectByHashFileStatus {
        
        Error,
        
        Protected,
        
        Unchanged,

        HashNotFound,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void ProtectCompletedEventHandler(object sender, ProtectCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.mirinix.com.au/protect/")]
    public enum ProtectFileStatus {
        
        Success,
        
        Error,
        
        FileNotProperlyUploaded,

        BaselineNotFound,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.mirinix.com.au/protect/")]
    public enum ProtectResultEnum {
        
        Success,
        
        InvalidInputParameters,
        
        InvalidUserNameOrPassword,
        
        UnexpectedError,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.mirinix.com.au/protect/")]
    public enum ReturnCode {
        
        Success,
        
        FileNotProperlyUploaded,
        
        BaseLineFileAlreadyUploaded,
        
        BaselineRecordSpecifiedNotFound,
        
        StoredProcedureIsMissing,
        
        InsertOrUpdateFailed,
        
        DeadlockCondition,
        
        GeneralError,
        
        UserNotFound,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void protect2CompletedEventHandler(object sender, protect2CompletedEventArgs e);
}
