/*
 * Data contracts for the client service's authentication and key calls: a token request and
 * result, checks of an encryption-key hash and a private-key hash, and a change of account
 * security type. Every request carries the account's user name and password, and the
 * encryption-key and security-type requests also carry an authentication token. Each result
 * reports through MethodResult, except the token result, which returns a bare ResultCode.
 */
using System;
using System.Runtime.Serialization;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Auth;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService
{
    [DataContract]
    public class GetAuthenticationTokenRequest
    {
        /// <summary>
        /// The address the client reports for itself; it is a plain string, so the contract checks
        /// no format.
        /// </summary>
        [DataMember] public string IpProvidedByClient { get; set; }
        [DataMember] public string Username { get; set; }
        [DataMember] public string Password { get; set; }
        /// <summary>
        /// Nullable, so a caller can leave the app unset and the member goes out as nil.
        /// </summary>
        [DataMember] public AuthApps? AuthApps { get; set; }
    }

    [DataContract]
    public class GetAuthenticationTokenResult
    {
        /// <summary>
        /// A bare ResultCode, not a MethodResult, so no success flag or message text comes back
        /// with the token.
        /// </summary>
        [DataMember] public ResultCode Result { get; set; }
        [DataMember] public string Token { get; set; }
    }

    /// <summary>Checks a hash of the account's encryption passphrase against the one the service keeps.</summary>
    [DataContract]
    public class VerifyEncryptionKeyRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string EncryptionKeyHash { get; set; }
        [DataMember] public string AuthenticationToken { get; set; }
    }

    [DataContract]
    public class VerifyEncryptionKeyResult
    {
        [DataMember] public MethodResult Result { get; set; }
    }

    /// <summary>
    /// Unlike the encryption-key check, this request carries no authentication token, only the
    /// credentials and the hash.
    /// </summary>
    [DataContract]
    public class VerifyPrivateKeyRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        /// <summary>
        /// The hash travels as a string; the contract fixes neither its algorithm nor its encoding.
        /// </summary>
        [DataMember] public string PrivateKeyHash { get; set; }
    }

    [DataContract]
    public class VerifyPrivateKeyResult
    {
        [DataMember] public MethodResult Result { get; set; }
    }

    /// <summary>Changes how the account's data is encrypted; for UltraSafeMax it carries the hash of the new passphrase.</summary>
    [DataContract]
    public class ChangeAccountSecurityTypeRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string AuthenticationToken { get; set; }
        [DataMember] public AccountSecurityType SecurityType { get; set; }
        [DataMember] public string EncryptionKeyHash { get; set; }
    }

    [DataContract]
    public class ChangeAccountSecurityTypeResult
    {
        [DataMember] public MethodResult Result { get; set; }
    }
}
