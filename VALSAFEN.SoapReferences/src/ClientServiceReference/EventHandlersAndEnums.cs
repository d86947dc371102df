namespace VALSAFEN.SoapReferences.ClientServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ResolveUpdateChannelUrlCompletedEventHandler(object sender, ResolveUpdateChannelUrlCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ResolveUrlCompletedEventHandler(object sender, ResolveUrlCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum ResultCode {
        
        Success,
        
        UnexpectedError,
        
        InvalidInputParameters,
        
        InvalidSoapCredentials,
        
        InvalidSoapCredentialsOrIPAddress,
        
        InvalidAuthToken,
        
        ProcessNotFound,
        
        UserNotFound,
        
        InvalidUserPassword,
        
        NotFound,
        
        MultipleMatch,
        
        AlreadyExists,
        
        ObjectEntityMismatch,
        
        ObjectIsUsed,
        
        PaymentPlanNotFound,
        
        EntityNotFound,
        
        AccountEntityMismatch,
        
        InvalidUserNameOrPassword,
        
        CustomerTypeCodeNotFound,
        
        InvalidParameterUserName,
        
        InvalidParameterUserPassword,
        
        PaymentPlanEntityMismatch,
        
        UserAccountAlreadyCanceled,
        
        PaymentPlanIsNotAllowedForUser,
        
        AccountHasNoPaymentProfile,
        
        UserNameAlreadyTaken,
        
        LicenseKeyCannotBeEmpty,
        
        LicenseKeyLimitReached,
        
        TrialPaymentPlanNotFound,
        
        AccountIsNotCanceled,
        
        InvalidFileID,
        
        RecoverySizeLimitExceeded,
        
        InvalidShareID,
        
        PageSizeExceedsMaxAllowedValue,
        
        InvalidFolderPath,
        
        InvalidFileVersionID,
        
        DefaultSettingsNotFound,
        
        DefaultSettingsAlreadyExists,
        
        FileTypeNotFound,
        
        SchedulerTypeNotFound,
        
        TaskActionNotFound,
        
        BeginTaskTypeNotFound,
        
        FrequencyNotFound,
        
        TaskIDNotFound,
        
        AccountIsNotActive,
        
        FileSizeExceedsAllowedLimit,
        
        DuplicateBackupSessionKey,
        
        AccountIsSuspended,
        
        CanNotCleanupAccount,
        
        PartnerLicenseKeyNotFound,
        
        PartnerLicenseKeyIsProvisioned,
        
        PaymentSystemFail,
        
        UserIsEntityAdministrator,
        
        UserIsSubaccount,
        
        EntityIsCreatedButRequiredLicensesAreNotAssigned,
        
        EntityQuotaOutOfRange,
        
        EntityNameAlreadyTaken,
        
        NotRightEntityType,
        
        EntityWrongHierarchy,
        
        NoLicensesAreAvailable,
        
        NotEnoughLicenses,
        
        LicenseAssignmnetViolation,
        
        UserAccountIsUltrasafe,
        
        UserAccountIsUltrasafeMax,
        
        EntityExpired,
        
        AccountStatusFlowTransitionViolation,
        
        EntityStatusFlowTransitionViolation,
        
        ShadowProtectApiError,
        
        CannotFindDataCenterForCountry,
        
        InvalidAdminUserNameOrPassword,
        
        InactiveAdminAccount,
        
        AccountIsNotEmpty,
        
        InvalidPrivateKeyHash,
        
        InvalidEncryptionKeyHash,
        
        BackupAccountIsNotCompanyAdmin,
        
        AccessToObjectIsDenied,
        
        EverSyncApiError,
        
        InvalidToken,
        
        TokenExpired,
        
        TokenAlreadyHandled,
        
        CompanyHasFilelockerAccount,

        MfaIsNotEnabled,

        MfaInvalidPinCode,

        MfaDeviceAuthInvalid,

        MfaAccountConfigurationProblem,

        MfaServerIsDown,

        MfaUnexpectedError,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SearchFilesExCompletedEventHandler(object sender, SearchFilesExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SendBackupSummaryReportCompletedEventHandler(object sender, SendBackupSummaryReportCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SetBackupSetCompletedEventHandler(object sender, SetBackupSetCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SetBareMetalSettingsCompletedEventHandler(object sender, SetBareMetalSettingsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void SetImageStreamSettingsCompletedEventHandler(object sender, SetImageStreamSettingsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ShareFileCompletedEventHandler(object sender, ShareFileCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ShareFolderCompletedEventHandler(object sender, ShareFolderCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum ShareType {
        
        File,
        
        Folder,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum ShareeType {
        
        VALSAFENSharee,
        
        NonVALSAFENSharee,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum SortDirection {
        
        Ascending,
        
        Descending,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum SortField {
        
        Name,
        
        Size,
        
        BackupDate,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum TokenType {
        
        ResetPassword,
        
        UpgradeBackupAccount,
        
        Authorization,
        
        ConfirmManagedStatusForChildEntity,
        
        CreateAccount,
        
        ResetWebApiPassword,
        
        ConfirmAvgMwPartner,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum TrialType {
        
        TimeLimited,
        
        SpaceLimited,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void UnshareFileCompletedEventHandler(object sender, UnshareFileCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void UnshareFolderCompletedEventHandler(object sender, UnshareFolderCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void UpgradeAccountToAdminCompletedEventHandler(object sender, UpgradeAccountToAdminCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum UserAccountStatus {
        
        Active,
        
        Cancelled,
        
        Expired,
        
        Inactive,
        
        Locked,
        
        Suspended,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum UserAccountType {
        
        Trial,
        
        Commercial,
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlType(Namespace="dorbevex.com")]
    public enum UserNotificationType {
        
        SosuaExpiredValidation,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ValidateMonitoredEntitiesByAuthTokenCompletedEventHandler(object sender, ValidateMonitoredEntitiesByAuthTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ValidateMonitoredUsernameByAuthTokenCompletedEventHandler(object sender, ValidateMonitoredUsernameByAuthTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ValidateMonitoredUsernamesByAuthTokenCompletedEventHandler(object sender, ValidateMonitoredUsernamesByAuthTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void VerifyEncryptionKeyCompletedEventHandler(object sender, VerifyEncryptionKeyCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void VerifyPrivateKeyCompletedEventHandler(object sender, VerifyPrivateKeyCompletedEventArgs e);
}
