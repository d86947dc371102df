namespace VALSAFEN.SoapReferences.ProtectServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void PreparePackagedFilesForProtectionCompletedEventHandler(object sender, PreparePackagedFilesForProtectionCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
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
}
