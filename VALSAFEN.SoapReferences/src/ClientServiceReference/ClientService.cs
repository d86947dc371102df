namespace VALSAFEN.SoapReferences.ClientServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum AccountSecurityType {
        
        /// <remarks/>
        Undefined,
        
        /// <remarks/>
        Regular,
        
        /// <remarks/>
        UltraSafe,
        
        /// <remarks/>
        UltraSafeMax,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void AddProductActivationCompletedEventHandler(object sender, AddProductActivationCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum AddProductActivationResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidSoapCredentials,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void AssignPolicyCompletedEventHandler(object sender, AssignPolicyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum AuthApps {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Dashboard,
        
        /// <remarks/>
        ClientService,
        
        /// <remarks/>
        PublicApi,
        
        /// <remarks/>
        BackupServer,
        
        /// <remarks/>
        Desktop,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void AuthenticateCompletedEventHandler(object sender, AuthenticateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupPolicyDayOfTheWeek {
        
        /// <remarks/>
        Sunday,
        
        /// <remarks/>
        Monday,
        
        /// <remarks/>
        Tuesday,
        
        /// <remarks/>
        Wednesday,
        
        /// <remarks/>
        Thursday,
        
        /// <remarks/>
        Friday,
        
        /// <remarks/>
        Saturday,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupPolicyFileType {
        
        /// <remarks/>
        Documents,
        
        /// <remarks/>
        Images,
        
        /// <remarks/>
        Music,
        
        /// <remarks/>
        Video,
        
        /// <remarks/>
        Custom,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupPolicyScannerMode {
        
        /// <remarks/>
        ScanAll,
        
        /// <remarks/>
        ScanPersonal,
        
        /// <remarks/>
        DontScan,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupPolicyScheduleType {
        
        /// <remarks/>
        Monthly,
        
        /// <remarks/>
        Weekly,
        
        /// <remarks/>
        Daily,
        
        /// <remarks/>
        Hourly,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupPolicySizeUnit {
        
        /// <remarks/>
        B,
        
        /// <remarks/>
        KB,
        
        /// <remarks/>
        MB,
        
        /// <remarks/>
        GB,
        
        /// <remarks/>
        TB,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupSetItemType {
        
        /// <remarks/>
        File,
        
        /// <remarks/>
        Folder,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupSetScannerFilterType {
        
        /// <remarks/>
        Documents,
        
        /// <remarks/>
        Images,
        
        /// <remarks/>
        Music,
        
        /// <remarks/>
        Video,
        
        /// <remarks/>
        Custom,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupSetScannerType {
        
        /// <remarks/>
        ScanAllFolders,
        
        /// <remarks/>
        ScanPersonalFolders,
        
        /// <remarks/>
        DoNotScan,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum BackupSetScheduleType {
        
        /// <remarks/>
        Hourly,
        
        /// <remarks/>
        Daily,
        
        /// <remarks/>
        Weekly,
        
        /// <remarks/>
        Monthly,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ChangeAccountPasswordCompletedEventHandler(object sender, ChangeAccountPasswordCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ChangeAccountPasswordExCompletedEventHandler(object sender, ChangeAccountPasswordExCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ChangeAccountSecurityTypeCompletedEventHandler(object sender, ChangeAccountSecurityTypeCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ChangeEasybackupStateCompletedEventHandler(object sender, ChangeEasybackupStateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateAccountByPartnerLicenseKeyCompletedEventHandler(object sender, CreateAccountByPartnerLicenseKeyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateAccountByTokenCompletedEventHandler(object sender, CreateAccountByTokenCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateAccountCompletedEventHandler(object sender, CreateAccountCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateAndSendFilelockerResetPasswordLinkCompletedEventHandler(object sender, CreateAndSendFilelockerResetPasswordLinkCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateAndSendResetPasswordLinkCompletedEventHandler(object sender, CreateAndSendResetPasswordLinkCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum CreateAndSendResetPasswordLinkResultEnum {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        AccountIsUltrasafe,
        
        /// <remarks/>
        AccountIsCanceledOrExpired,
        
        /// <remarks/>
        AccountIsNotFound,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateFilelockerFreemiumAccountCompletedEventHandler(object sender, CreateFilelockerFreemiumAccountCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void CreateTrialAccountCompletedEventHandler(object sender, CreateTrialAccountCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum DayOfWeek {
        
        /// <remarks/>
        Sunday,
        
        /// <remarks/>
        Monday,
        
        /// <remarks/>
        Tuesday,
        
        /// <remarks/>
        Wednesday,
        
        /// <remarks/>
        Thursday,
        
        /// <remarks/>
        Friday,
        
        /// <remarks/>
        Saturday,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void DeepDeleteBackupSetCompletedEventHandler(object sender, DeepDeleteBackupSetCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum DeviceAuthDuration {
        
        /// <remarks/>
        Temporary,
        
        /// <remarks/>
        Permanent,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum EasyBackupState {
        
        /// <remarks/>
        Enabled,
        
        /// <remarks/>
        Disabled,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum FileItemType {
        
        /// <remarks/>
        File,
        
        /// <remarks/>
        Folder,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum FileLockerAccountType {
        
        /// <remarks/>
        Freemium,
        
        /// <remarks/>
        EnterpriseTrial,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountFilesAndFoldersCompletedEventHandler(object sender, GetAccountFilesAndFoldersCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountFoldersCompletedEventHandler(object sender, GetAccountFoldersCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountInfoCompletedEventHandler(object sender, GetAccountInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountInfoFastCompletedEventHandler(object sender, GetAccountInfoFastCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum GetAccountInfoResultEnum {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        InvalidUserNameOrPassword,
        
        /// <remarks/>
        UnexpectedError,
        
        /// <remarks/>
        CantLoginWithThisUserName,
        
        /// <remarks/>
        AccountIsLockedBySecurityReason,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountLicensesCompletedEventHandler(object sender, GetAccountLicensesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum GetAccountLicensesResultEnum {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        InvalidUserNameOrPassword,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountPasswordAsAdminCompletedEventHandler(object sender, GetAccountPasswordAsAdminCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountSharesCompletedEventHandler(object sender, GetAccountSharesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountSystemsCompletedEventHandler(object sender, GetAccountSystemsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAccountUsedSpaceCompletedEventHandler(object sender, GetAccountUsedSpaceCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAdfsBackupAccountCompletedEventHandler(object sender, GetAdfsBackupAccountCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum GetAdfsBackupAccountResultEnum {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        UnexpectedError,
        
        /// <remarks/>
        NoAdUserName,
        
        /// <remarks/>
        NoBaForAdUser,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAllPredefinedFiltersCompletedEventHandler(object sender, GetAllPredefinedFiltersCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetApplicationUserInfoCompletedEventHandler(object sender, GetApplicationUserInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetApplicationUserInfoFastCompletedEventHandler(object sender, GetApplicationUserInfoFastCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum GetApplicationUserResponseResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidUsernameOrPassword,
        
        /// <remarks/>
        Inactive,
        
        /// <remarks/>
        EntityTrialPeriodEnded,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetAuthenticationTokenCompletedEventHandler(object sender, GetAuthenticationTokenCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetBackupAccountSettingsCompletedEventHandler(object sender, GetBackupAccountSettingsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetBackupPolicyForAccountCompletedEventHandler(object sender, GetBackupPolicyForAccountCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum GetBackupPolicyResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        InvalidUserNameOrPassword,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetBackupSetCompletedEventHandler(object sender, GetBackupSetCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetBareMetalSettingsCompletedEventHandler(object sender, GetBareMetalSettingsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetFileVersionsCompletedEventHandler(object sender, GetFileVersionsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetImageStreamSettingsCompletedEventHandler(object sender, GetImageStreamSettingsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetPasswordByTokenCompletedEventHandler(object sender, GetPasswordByTokenCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetRansomwareSettingsCompletedEventHandler(object sender, GetRansomwareSettingsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetTrialPlanByCTCCompletedEventHandler(object sender, GetTrialPlanByCTCCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetUserNotificationMessageCompletedEventHandler(object sender, GetUserNotificationMessageCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void IsActivationCodeValidCompletedEventHandler(object sender, IsActivationCodeValidCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum IsTokenValidResultEnum {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void LockAccountForPhysicalMediaUpdateCompletedEventHandler(object sender, LockAccountForPhysicalMediaUpdateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum MfaAuthStateEnum {
        
        /// <remarks/>
        Unknown,

        /// <remarks/>
        Disabled,
        
        /// <remarks/>
        Ok,
        
        /// <remarks/>
        NeedPin,

        /// <remarks/>
        NeedValidPin,
        
        /// <remarks/>
        MfaSrvIsDown,
        
        /// <remarks/>
        NeedDeviceId,
        
        /// <remarks/>
        ExecutorTokenIsInvalid,
        
        /// <remarks/>
        MfaInfoIsNotFound,
        
        /// <remarks/>
        UnexpectedError,
        
        /// <remarks/>
        EffectiveTokenIsInvalid,
        
        /// <remarks/>
        NeedPinButOkForBaAuthInPD,
        
        /// <remarks/>
        NeedTotpPin,
        
        /// <remarks/>
        Blocked,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum MonitoredEntitiesValidationResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        InvalidUserNameOrPassword,
        
        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum OsBits {
        
        /// <remarks/>
        x32 = 32,
        
        /// <remarks/>
        x64 = 64,
        
        /// <remarks/>
        Undefined = 65,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum OsType {
        
        /// <remarks/>
        Undefined,
        
        /// <remarks/>
        Windows,
        
        /// <remarks/>
        Mac,
        
        /// <remarks/>
        iPhone,
        
        /// <remarks/>
        Blackberry,
        
        /// <remarks/>
        Android,
        
        /// <remarks/>
        WindowsPhone,
        
        /// <remarks/>
        Unix,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum PageUrlType {
        
        /// <remarks/>
        DashboardDefault,

        /// <remarks/>
        DashboardBareMetalSettings,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum PaymentFrequency {
        
        /// <remarks/>
        Monthly = 12,
        
        /// <remarks/>
        Annual = 1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum PinTransport {
        
        /// <remarks/>
        Sms,
        
        /// <remarks/>
        Email,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ProductLicenseType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        SerialNumber,
        
        /// <remarks/>
        File,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ProductType {
        
        /// <remarks/>
        Consumer,
        
        /// <remarks/>
        Business,
        
        /// <remarks/>
        Soho,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum Products {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        KrollExchangeRecovery,
        
        /// <remarks/>
        SkraftDiskImage,
        
        /// <remarks/>
        Pulse,
        
        /// <remarks/>
        SkraftDiskImageV5,
        
        /// <remarks/>
        SqlBackup,
        
        /// <remarks/>
        ExchangeBackup,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void RequestPinCompletedEventHandler(object sender, RequestPinCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ResetFilelockerPasswordCompletedEventHandler(object sender, ResetFilelockerPasswordCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void ResetPasswordCompletedEventHandler(object sender, ResetPasswordCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public enum ResetPasswordResultEnum {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        InvalidInputParameters,
        
        /// <remarks/>
        AccountIsUltrasafe,
        
        /// <remarks/>
        AccountIsCanceledOrExpired,
        
        /// <remarks/>
        InvalidActivationCode,
        
        /// <remarks/>
        UnexpectedError,
    }
}
