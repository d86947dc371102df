namespace VALSAFEN.SoapReferences.BackupDataServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ResultCode {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        UnexpectedError,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        InvalidSoapCredentials,
        
        /// <remarks/>
        InvalidSoapCredentialsOrIPAddress,
        
        /// <remarks/>
        InvalidAuthToken,
        
        /// <remarks/>
        ProcessNotFound,
        
        /// <remarks/>
        UserNotFound,
        
        /// <remarks/>
        InvalidUserPassword,
        
        /// <remarks/>
        NotFound,
        
        /// <remarks/>
        MultipleMatch,
        
        /// <remarks/>
        AlreadyExists,
        
        /// <remarks/>
        ObjectEntityMismatch,
        
        /// <remarks/>
        ObjectIsUsed,
        
        /// <remarks/>
        PaymentPlanNotFound,
        
        /// <remarks/>
        EntityNotFound,
        
        /// <remarks/>
        AccountEntityMismatch,
        
        /// <remarks/>
        InvalidUserNameOrPassword,
        
        /// <remarks/>
        CustomerTypeCodeNotFound,
        
        /// <remarks/>
        InvalidParameterUserName,
        
        /// <remarks/>
        InvalidParameterUserPassword,
        
        /// <remarks/>
        PaymentPlanEntityMismatch,
        
        /// <remarks/>
        UserAccountAlreadyCanceled,
        
        /// <remarks/>
        PaymentPlanIsNotAllowedForUser,
        
        /// <remarks/>
        AccountHasNoPaymentProfile,
        
        /// <remarks/>
        UserNameAlreadyTaken,
        
        /// <remarks/>
        LicenseKeyCannotBeEmpty,
        
        /// <remarks/>
        LicenseKeyLimitReached,
        
        /// <remarks/>
        TrialPaymentPlanNotFound,
        
        /// <remarks/>
        AccountIsNotCanceled,
        
        /// <remarks/>
        InvalidFileID,
        
        /// <remarks/>
        RecoverySizeLimitExceeded,
        
        /// <remarks/>
        InvalidShareID,
        
        /// <remarks/>
        PageSizeExceedsMaxAllowedValue,
        
        /// <remarks/>
        InvalidFolderPath,
        
        /// <remarks/>
        InvalidFileVersionID,
        
        /// <remarks/>
        DefaultSettingsNotFound,
        
        /// <remarks/>
        DefaultSettingsAlreadyExists,
        
        /// <remarks/>
        FileTypeNotFound,

        /// <remarks/>
        SchedulerTypeNotFound,

        /// <remarks/>
        TaskActionNotFound,

        /// <remarks/>
        BeginTaskTypeNotFound,

        /// <remarks/>
        FrequencyNotFound,

        /// <remarks/>
        TaskIDNotFound,
        
        /// <remarks/>
        AccountIsNotActive,

        /// <remarks/>
        FileSizeExceedsAllowedLimit,

        /// <remarks/>
        DuplicateBackupSessionKey,
        
        /// <remarks/>
        AccountIsSuspended,

        /// <remarks/>
        CanNotCleanupAccount,

        /// <remarks/>
        PartnerLicenseKeyNotFound,

        /// <remarks/>
        PartnerLicenseKeyIsProvisioned,

        /// <remarks/>
        PaymentSystemFail,
        
        /// <remarks/>
        UserIsEntityAdministrator,

        /// <remarks/>
        UserIsSubaccount,

        /// <remarks/>
        EntityIsCreatedButRequiredLicensesAreNotAssigned,

        /// <remarks/>
        EntityQuotaOutOfRange,

        /// <remarks/>
        EntityNameAlreadyTaken,

        /// <remarks/>
        NotRightEntityType,

        /// <remarks/>
        EntityWrongHierarchy,

        /// <remarks/>
        NoLicensesAreAvailable,

        /// <remarks/>
        NotEnoughLicenses,

        /// <remarks/>
        LicenseAssignmnetViolation,

        /// <remarks/>
        UserAccountIsUltrasafe,
        
        /// <remarks/>
        UserAccountIsUltrasafeMax,

        /// <remarks/>
        EntityExpired,

        /// <remarks/>
        AccountStatusFlowTransitionViolation,

        /// <remarks/>
        EntityStatusFlowTransitionViolation,

        /// <remarks/>
        ShadowProtectApiError,

        /// <remarks/>
        CannotFindDataCenterForCountry,

        /// <remarks/>
        InvalidAdminUserNameOrPassword,

        /// <remarks/>
        InactiveAdminAccount,
        
        /// <remarks/>
        AccountIsNotEmpty,
        
        /// <remarks/>
        InvalidPrivateKeyHash,

        /// <remarks/>
        InvalidEncryptionKeyHash,

        /// <remarks/>
        BackupAccountIsNotCompanyAdmin,

        /// <remarks/>
        AccessToObjectIsDenied,

        /// <remarks/>
        EverSyncApiError,

        /// <remarks/>
        InvalidToken,

        /// <remarks/>
        TokenExpired,

        /// <remarks/>
        TokenAlreadyHandled,

        /// <remarks/>
        CompanyHasFilelockerAccount,

        /// <remarks/>
        MfaIsNotEnabled,
        
        /// <remarks/>
        MfaInvalidPinCode,

        /// <remarks/>
        MfaDeviceAuthInvalid,
        
        /// <remarks/>
        MfaAccountConfigurationProblem,
        
        /// <remarks/>
        MfaServerIsDown,
        
        /// <remarks/>
        MfaUnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ReuploadFileStatus {
        
        /// <remarks/>
        Uploaded,
        
        /// <remarks/>
        NotUploaded,
        
        /// <remarks/>
        Other,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SearchFiles2CompletedEventHandler(object sender, SearchFiles2CompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SearchFilesCompletedEventHandler(object sender, SearchFilesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SearchFilesExCompletedEventHandler(object sender, SearchFilesExCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ShareType {
        
        /// <remarks/>
        File,
        
        /// <remarks/>
        Folder,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ShareeType {
        
        /// <remarks/>
        VALSAFENSharee,
        
        /// <remarks/>
        NonVALSAFENSharee,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum SortDirection {
        
        /// <remarks/>
        Ascending,
        
        /// <remarks/>
        Descending,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum SortField {
        
        /// <remarks/>
        Name,
        
        /// <remarks/>
        Size,
        
        /// <remarks/>
        BackupDate,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ValidateShareID2CompletedEventHandler(object sender, ValidateShareID2CompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ValidateShareIDCompletedEventHandler(object sender, ValidateShareIDCompletedEventArgs e);
}
