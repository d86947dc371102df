#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.ClientServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class CreateAccountByTokenRequest {
        
        public string Username;
        
        public string Password;
        
        public string Email;
        
        public string DomainUserName;
        
        public string Token;
        
        public int EntityId;
        
        public long AccountSizeInMB;
        
        public string FullName;
        
        public bool EndGuardLicense;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class CreateFilelockerFreemiumAccountRequest {
        
        public string FirstName;
        
        public string Username;
        
        public string Password;
        
        public string CustomerTypeCode;
        
        public string ReferralCode;
        
        public int EntitySource;
        
        public string CompanyName;
        
        public FileLockerAccountType AccountType;
        
        public string RevenueSource;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class BackupPolicyFileSizeLimit {
        
        public BackupPolicyFileType FileType;
        
        public int MaxSize;
        
        public BackupPolicySizeUnit MaxSizeUnit;
        
        public int MinSize;
        
        public BackupPolicySizeUnit MinSizeUnit;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class BackupPolicyCustomPathes {
        
        public string[] IncludeFolders;
        
        public string[] IncludeFiles;
        
        public string[] ExcludeFolders;
        
        public string[] ExcludeFiles;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AccountBackupPolicyInfo {
        
        public string PolicyName;
        
        public BackupPolicyScannerMode ScannerMode;
        
        public bool BackupDocuments;
        
        public bool BackupImages;
        
        public bool BackupMusic;
        
        public bool BackupVideo;
        
        public bool BackupCustom;
        
        public string CustomFileTypes;
        
        public string ExcludeFileTypes;
        
        public System.DateTime ScheduledEndTime;
        
        public bool UseEndTime;
        
        public bool RunScheduledBackup;
        
        public bool RunWhenNotLoggedOn;
        
        public BackupPolicyScheduleType ScheduleType;
        
        public System.DateTime ScheduledTime;
        
        public byte ScheduledDayOfTheMonth;
        
        public BackupPolicyDayOfTheWeek ScheduledDayOfTheWeek;
        
        public byte ScheduledHoursBetweenRuns;
        
        public string RunAsDomainAndLogin;
        
        public string RunAsPassword;
        
        public bool SendEmailReportAfterBackup;
        
        public string EmailAddressToSendReportsTo;
        
        public BackupPolicyCustomPathes ScannerCustomPathes;
        
        public BackupPolicyFileSizeLimit[] ScannerFileSizeLimits;
        
        public BackupPolicyCustomPathes BackupSetCustomPathes;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ExcludeFilesOlderThanDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> ExcludeFilesLargerThanMb;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> ExcludeFilesSmallerThanKb;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> RemoveFilesAfterDays;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> RemoveDeletedFilesAfterDays;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetApplicationUserResponse {
        
        public ApplicationUser ApplicationUser;
        
        public GetApplicationUserResponseResult Result;
        
        public string AuthenticationToken;
        
        public long AuthenticationTokenValidForTicks;
        
        public bool NeedPin;
        
        public MfaAuthStateEnum MfaResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class MfaData {
        
        public bool SuppressMfaChecks;
        
        public System.Guid DeviceId;
        
        public string Pin;
        
        public DeviceAuthDuration DeviceAuthDuration;
        
        public string ExecutorAuthenticationToken;
        
        public string EffectiveAuthenticationToken;
        
        public string IpProvidedByClient;
        
        public string IpDetectedByServer;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<AuthApps> AuthApp;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class CreateAccountRequest {
        
        public string FullName;
        
        public string Username;
        
        public string Password;
        
        public string Email;
        
        public bool IsUltraSafe;
        
        public string ReferralCode;
        
        public string PhoneNumber;
        
        public string ReferrerId;
        
        public int PaymentPlanId;
        
        public string NameOnCard;
        
        public string CreditCardType;
        
        public string CreditCardNumber;
        
        public string CVV;
        
        public int ExpirationMonth;
        
        public int ExpirationYear;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class ProductLicenseContract {
        
        public VALSAFEN.Contracts.Shared.Products Product;
        
        public ProductLicenseType LicenseType;
        
        public string LicenseFileName;
        
        public string ProductName;
        
        public string SerialNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] LicenseData;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AddProductActivationRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> EntityId;
        
        public string UserName;
        
        public OsType OsType;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<OsBits> OsBits;
        
        public string OsEdition;
        
        public string OsVersion;
        
        public string ProductName;
        
        public string ProductVersion;
        
        public string LicenseKey;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.Guid> InstallationId;
        
        public string SystemName;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetUserNotificationMessageRequest))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class SecureRequest {
        
        public string UserName;
        
        public string Password;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class BackupSummary {
        
        public string ReportDate;
        
        public string AccountUsername;
        
        public string MachineName;
        
        public string BackupDate;
        
        public string NumberOfFilesNotChanged;
        
        public string NumberOfFilesBackedUp;
        
        public string NuberOfFilesNotBackedUp;
        
        public string TotalNumberOfFilesProcessed;
        
        public string TotalDataTransfered;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class CreateShareParams {
        
        public string ShareName;
        
        public string ShareeName;
        
        public string ShareeEmails;
        
        public string ShareeUserName;
        
        public string Message;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class ShareInfo {
        
        public int ShareID;
        
        public ShareType ShareType;
        
        public string Path;
        
        public string FileName;
        
        public System.DateTime ShareDate;
        
        public string ShareeEmail;
        
        public string ShareeName;
        
        public ShareeType ShareeType;
        
        public string Message;
        
        public string ShareName;
        
        public string SystemName;
        
        public long FileSize;
        
        public long FileID;
        
        public long FileVersionID;
        
        public string UserName;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class FileVersion {
        
        public long FileDetailsID;
        
        public long FileListID;
        
        public long DeltaDetailsID;
        
        public System.DateTime VersionDate;
        
        public long Size;
        
        public System.DateTime BackupDate;
        
        public long FileVersionID;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class FileInfo {
        
        public FileItemType Type;
        
        public long FileID;
        
        public string Name;
        
        public long FileSize;
        
        public string SystemName;
        
        public string Path;
        
        public System.DateTime BackupDate;
        
        public long DeltaDetailsID;
        
        public string ClientFileHash;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> FileModifyDate;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class EnabledFeaturesContract {
        
        public bool AdvancedFolder;
        
        public bool Sql;
        
        public bool Exchange;
        
        public bool LocalBackup;
        
        public bool BandwidthThrottling;
        
        public bool UpgradeStep;
        
        public bool CongratulationsStep;
        
        public bool BareMetal;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class AccountInfoContract {
        
        public string UserName;
        
        public string FirstName;
        
        public string Email;
        
        public int EntityID;
        
        public string CustomerTypeCode;
        
        public bool IsProfileAvailable;
        
        public UserAccountStatus AccountStatus;
        
        public UserAccountType AccountType;
        
        public TrialType TrialType;
        
        public System.DateTime SignupDate;
        
        public System.DateTime SuspensionDate;
        
        public int TrialDays;
        
        public long AccountSizeInMB;
        
        public string AccountSizeText;
        
        public System.DateTime PlanStartDate;
        
        public System.DateTime PlanEndDate;
        
        public string CurrencyCode;
        
        public decimal Price;
        
        public PaymentFrequency PaymentFrequency;
        
        public System.DateTime PaymentStartDate;
        
        public string BackupServerName;
        
        public string LicenseKey;
        
        public VALSAFEN.Contracts.Infiniscale.ProductType ProductType;
        
        public int PaymentPlanId;
        
        public string EntityName;
        
        public bool IsMonitored;
        
        public string AuthenticationToken;
        
        public long AuthenticationTokenValidForTicks;
        
        public bool IsEntityAdministrator;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> AdministratedEntityId;
        
        public string AdministratedEntityName;
        
        public long UsedSpace;
        
        public bool IsSubaccount;
        
        public string UploadServerName;
        
        public bool AllowUploadOverAccountSize;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> AccountOverQuotaRatio;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ClientThreadsCount;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ClientRecoveryThreadLimit;
        
        public bool EndGuardEnabled;
        
        public bool DeleteBackupDataEnabled;
        
        public AccountSecurityType AccountSecurityType;
        
        public int LocaleID;
        
        public bool ReplicateUploadedData;
        
        public bool AutoUpgradeClientApp;
        
        public string PhoneNumber;
        
        public bool IsBackupBlockedDueToAccountOverQuota;
        
        public string DataCenterCountryCodeIsoA2;
        
        public bool IsMfaRequired;
        
        public PinTransport MfaPinTransport;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetAccountInfoResult {
        
        public GetAccountInfoResultEnum Result;
        
        public string ServerSideErrorMessage;
        
        public AccountInfoContract AccountInfo;
        
        public bool NeedPin;
        
        public MfaAuthStateEnum MfaResult;
        
        public bool IsEasyBackupAvailable;
        
        public EasyBackupState EasybackupState;
        
        public EnabledFeaturesContract EnabledFeatures;
        
        public string MainWindowTitle;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetAccountInfoRequest {
        
        public string UserName;
        
        public string Password;
        
        public ClientInfo ClientInfo;
        
        public string AuthenticationToken;
        
        public MfaData MfaData;
        
        public string AdfsRstResponseSerialized;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="dorbevex.com")]
    public class GetAdfsBackupAccountResult {
        
        public GetAdfsBackupAccountResultEnum Result;
        
        public string BackupAccount;
        
        public string DomainUser;
        
        public string Message;
    }

}

#pragma warning restore 1591
