using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.UserAccount
{
    /// <summary>State of an account. The service reports the first six; Normal is the neutral state before any answer.</summary>
    [DataContract]
    public enum UserAccountStatus
    {
        [EnumMember] Active,
        [EnumMember] Cancelled,
        [EnumMember] Expired,
        [EnumMember] Inactive,
        [EnumMember] Locked,
        [EnumMember] Suspended,
        [EnumMember] Normal,
    }

    [DataContract]
    public enum UserAccountType
    {
        [EnumMember] Trial,
        [EnumMember] Commercial,
    }

    [DataContract]
    public enum TrialType
    {
        [EnumMember] TimeLimited,
        [EnumMember] SpaceLimited,
    }

    [DataContract]
    public enum PaymentFrequency
    {
        [EnumMember] Monthly = 12,
        [EnumMember] Annual = 1,
    }

    /// <summary>How the account's data is encrypted: with the service's key, a key made from the password, or the user's own passphrase.</summary>
    [DataContract]
    public enum AccountSecurityType
    {
        [EnumMember] Undefined,
        [EnumMember] Regular,
        [EnumMember] UltraSafe,
        [EnumMember] UltraSafeMax,
    }

    [DataContract]
    public enum EasyBackupState
    {
        [EnumMember] Enabled,
        [EnumMember] Disabled,
    }
}
