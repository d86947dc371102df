using System;
using System.Runtime.Serialization;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Auth;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa
{
    /// <summary>
    /// The multi-factor part of a sign-in: the device asking, and the security code when the user
    /// has one.
    /// </summary>
    [DataContract]
    public class MfaData
    {
        [DataMember] public bool SuppressMfaChecks { get; set; }
        [DataMember] public Guid DeviceId { get; set; }
        [DataMember] public string Pin { get; set; }
        [DataMember] public DeviceAuthDuration DeviceAuthDuration { get; set; }
        [DataMember] public string ExecutorAuthenticationToken { get; set; }
        [DataMember] public string EffectiveAuthenticationToken { get; set; }
        [DataMember] public string IpProvidedByClient { get; set; }
        [DataMember] public string IpDetectedByServer { get; set; }
        [DataMember] public AuthApps? AuthApp { get; set; }
    }
}
