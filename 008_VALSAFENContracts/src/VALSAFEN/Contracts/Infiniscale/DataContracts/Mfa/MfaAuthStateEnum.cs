using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa
{
    /// <summary>
    /// State of the multi-factor check of a sign-in. The first fourteen members carry the numbers
    /// and names of the service's own list, so a wire value converts by name onto its member.
    /// The client names some states after what it does with them; those names are further names
    /// of the same numbers:
    /// NeedPin (the device is not authorised, a security code is needed) is AuthenticationRequired,
    /// MfaPinCodeExpired, PinExpired (a code was sent but is no longer accepted) and NotAvailable;
    /// NeedTotpPin (a code from the authenticator app is needed) is PinTypeChoiceRequired and
    /// PhonePinResendLimitExceeded; NeedValidPin (the code given is wrong) is Mfa_InvalidTotpCode.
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
        PinTypeChoiceRequired = NeedTotpPin,
        PhonePinResendLimitExceeded = NeedTotpPin,
        Mfa_InvalidTotpCode = NeedValidPin,
    }
}
