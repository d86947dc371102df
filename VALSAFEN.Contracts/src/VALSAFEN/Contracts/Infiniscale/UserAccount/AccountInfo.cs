/*
 * Holds what the service returns about an account at sign-in, carried inside GetAccountInfoResult,
 * and the plan features it switches on. Both are plain data contracts with public setters; nothing
 * here checks their values. Members the service does not send keep their CLR defaults: false, 0,
 * null or DateTime.MinValue, and the first member of each enum.
 */
using System;
using System.Runtime.Serialization;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;

namespace VALSAFEN.Contracts.Infiniscale.UserAccount
{
    /// <summary>The account as the service describes it at sign-in: owner, plan, quota and servers.</summary>
    [DataContract]
    public class AccountInfo
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public int EntityID { get; set; }
        [DataMember] public string CustomerTypeCode { get; set; }
        [DataMember] public bool IsProfileAvailable { get; set; }
        /// <summary>
        /// Tested with IsActive, which passes only Active and Normal. Active is 0, so an
        /// AccountInfo whose status was never set counts as active.
        /// </summary>
        [DataMember] public UserAccountStatus AccountStatus { get; set; }
        [DataMember] public UserAccountType AccountType { get; set; }
        [DataMember] public TrialType TrialType { get; set; }
        /// <summary>
        /// A date the service leaves out reads as DateTime.MinValue, not null.
        /// </summary>
        [DataMember] public DateTime SignupDate { get; set; }
        [DataMember] public DateTime SuspensionDate { get; set; }
        [DataMember] public int TrialDays { get; set; }
        [DataMember] public long AccountSizeInMB { get; set; }
        [DataMember] public string AccountSizeText { get; set; }
        [DataMember] public DateTime PlanStartDate { get; set; }
        [DataMember] public DateTime PlanEndDate { get; set; }
        [DataMember] public string CurrencyCode { get; set; }
        [DataMember] public decimal Price { get; set; }
        /// <summary>
        /// PaymentFrequency numbers Monthly 12 and Annual 1, so the default 0 is neither member.
        /// The property must hold one of them before this object is serialized.
        /// </summary>
        [DataMember] public PaymentFrequency PaymentFrequency { get; set; }
        [DataMember] public DateTime PaymentStartDate { get; set; }
        [DataMember] public string BackupServerName { get; set; }
        [DataMember] public string LicenseKey { get; set; }
        [DataMember] public ProductType ProductType { get; set; }
        [DataMember] public int PaymentPlanId { get; set; }
        [DataMember] public string EntityName { get; set; }
        [DataMember] public bool IsMonitored { get; set; }
        /// <summary>
        /// This token can be sent back in GetAccountInfoRequest.AuthenticationToken in place of the
        /// password.
        /// </summary>
        [DataMember] public string AuthenticationToken { get; set; }
        [DataMember] public long AuthenticationTokenValidForTicks { get; set; }
        [DataMember] public bool IsEntityAdministrator { get; set; }
        /// <summary>
        /// Nullable, like the other optional counts and ratios below: null means the service sent
        /// no value.
        /// </summary>
        [DataMember] public int? AdministratedEntityId { get; set; }
        [DataMember] public string AdministratedEntityName { get; set; }
        [DataMember] public long UsedSpace { get; set; }
        [DataMember] public bool IsSubaccount { get; set; }
        [DataMember] public string UploadServerName { get; set; }
        [DataMember] public bool AllowUploadOverAccountSize { get; set; }
        [DataMember] public double? AccountOverQuotaRatio { get; set; }
        [DataMember] public int? ClientThreadsCount { get; set; }
        [DataMember] public int? ClientRecoveryThreadLimit { get; set; }
        [DataMember] public bool EndGuardEnabled { get; set; }
        [DataMember] public bool DeleteBackupDataEnabled { get; set; }
        /// <summary>
        /// Undefined is 0, so a security type the service does not send reads as Undefined.
        /// </summary>
        [DataMember] public AccountSecurityType AccountSecurityType { get; set; }
        [DataMember] public int LocaleID { get; set; }
        [DataMember] public bool ReplicateUploadedData { get; set; }
        [DataMember] public bool AutoUpgradeClientApp { get; set; }
        [DataMember] public string PhoneNumber { get; set; }
        [DataMember] public bool IsBackupBlockedDueToAccountOverQuota { get; set; }
        [DataMember] public string DataCenterCountryCodeIsoA2 { get; set; }
        /// <summary>
        /// When this is true, the code travels by MfaPinTransport. That transport's default is Sms
        /// (0), so Sms is read when the service sends none.
        /// </summary>
        [DataMember] public bool IsMfaRequired { get; set; }
        [DataMember] public PinTransport MfaPinTransport { get; set; }
    }

    /// <summary>Features of the client that the account's plan turns on.</summary>
    [DataContract]
    public class EnabledFeatures
    {
        /// <summary>
        /// Every flag defaults to false, so a feature the service does not mention stays off.
        /// </summary>
        [DataMember] public bool AdvancedFolder { get; set; }
        [DataMember] public bool Sql { get; set; }
        [DataMember] public bool Exchange { get; set; }
        [DataMember] public bool LocalBackup { get; set; }
        [DataMember] public bool BandwidthThrottling { get; set; }
        [DataMember] public bool CongratulationsStep { get; set; }
        [DataMember] public bool BareMetal { get; set; }
    }
}
