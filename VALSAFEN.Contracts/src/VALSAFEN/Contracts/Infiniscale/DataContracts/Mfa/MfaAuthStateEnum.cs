using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa
{
    /// <summary>
    /// State of the multi-factor check of a sign-in. The first fourteen members carry the numbers
    /// and names of the service's own list, so a wire value converts by name onto its member.
    /// The client names some states after what it does with them; those names are further names
    /// of the same numbers:
    /// NeedPin (the device is not, or no longer, authorised: a new security code is needed; the
    /// service also answers it for an expired code) is AuthenticationRequired, MfaPinCodeExpired,
    /// PinExpired and NotAvailable; NeedValidPin (the code given is wrong) is Mfa_InvalidTotpCode.
    /// </summary>
    [DataContract]
    public enum MfaAuthStateEnum
    {
        [EnumMember] Unknown = 0,
        [EnumMember] Disabled = 1,
        [EnumMember] Ok = 2,
        [EnumMember] NeedPin = 3,
        [EnumMember] NeedValidPin = 4,
        [EnumMember] MfaSrvIsDown = 5,
        [EnumMember] NeedDeviceId = 6,
        [EnumMember] ExecutorTokenIsInvalid = 7,
        [EnumMember] MfaInfoIsNotFound = 8,
        [EnumMember] UnexpectedError = 9,
        [EnumMember] EffectiveTokenIsInvalid = 10,
        [EnumMember] NeedPinButOkForBaAuthInPD = 11,
        [EnumMember] NeedTotpPin = 12,
        [EnumMember] Blocked = 13,

        AuthenticationRequired = NeedPin,
        MfaPinCodeExpired = NeedPin,
        PinExpired = NeedPin,
        NotAvailable = NeedPin,
        Mfa_InvalidTotpCode = NeedValidPin,
    }
}
