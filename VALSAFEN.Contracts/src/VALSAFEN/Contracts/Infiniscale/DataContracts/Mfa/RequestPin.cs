using System.Runtime.Serialization;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa
{
    /// <summary>Asks the service to send a security code to the account's phone or e-mail.</summary>
    [DataContract]
    public class RequestPinRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string AuthenticationToken { get; set; }
        [DataMember] public MfaData MfaData { get; set; }
    }

    [DataContract]
    public class RequestPinResult
    {
        [DataMember] public MethodResult Result { get; set; }
        [DataMember] public MfaAuthStateEnum MfaResult { get; set; }
        [DataMember] public RequestPinInfo Info { get; set; }
    }

    /// <summary>Where a sent security code went: the transport and the masked phone or address.</summary>
    [DataContract]
    public class RequestPinInfo
    {
        [DataMember] public PinTransport PinTransport { get; set; }
        [DataMember] public string MaskedPinDestination { get; set; }
    }
}
