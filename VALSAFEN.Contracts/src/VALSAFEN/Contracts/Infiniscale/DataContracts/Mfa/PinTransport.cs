using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa
{
    /// <summary>How a security code reaches the user.</summary>
    [DataContract]
    public enum PinTransport
    {
        [EnumMember] Sms,
        [EnumMember] Email,
    }

    /// <summary>How long a device stays authorised after a good security code.</summary>
    [DataContract]
    public enum DeviceAuthDuration
    {
        [EnumMember] Temporary,
        [EnumMember] Permanent,
    }
}
