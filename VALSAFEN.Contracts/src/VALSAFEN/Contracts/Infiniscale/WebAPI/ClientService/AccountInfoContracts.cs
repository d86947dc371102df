/*
 * Request and result of GetAccountInfo, the sign-in call of IClientService. The request carries a
 * user name and password or a token, the installation's ClientInfo and MfaData. The result carries
 * an outcome code, the account, the multi-factor state and the plan's features.
 */
using System;
using System.Runtime.Serialization;
using VALSAFEN.Contracts.Infiniscale.ClientApplication;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;

namespace VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService
{
    /// <summary>Sign-in: the credentials (or a token), the installation, and the multi-factor data.</summary>
    [DataContract]
    public class GetAccountInfoRequest
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        /// <summary>
        /// ClientInfo.OsBits must hold a named member before this request is serialized.
        /// </summary>
        [DataMember] public ClientInfo ClientInfo { get; set; }
        [DataMember] public string AuthenticationToken { get; set; }
        [DataMember] public MfaData MfaData { get; set; }
        [DataMember] public string AdfsRstResponseSerialized { get; set; }
    }

    [DataContract]
    public class GetAccountInfoResult
    {
        /// <summary>
        /// Success is 0, so a reply without a Result element reads as Success. Check AccountInfo
        /// for null as well.
        /// </summary>
        [DataMember] public GetAccountInfoResultEnum Result { get; set; }
        [DataMember] public string ServerSideErrorMessage { get; set; }
        [DataMember] public AccountInfo AccountInfo { get; set; }
        /// <summary>
        /// A separate flag from MfaResult, and nothing here keeps the two in step. Test MfaResult
        /// with IsSuccess when deciding whether sign-in can go on.
        /// </summary>
        [DataMember] public bool NeedPin { get; set; }
        [DataMember] public MfaAuthStateEnum MfaResult { get; set; }
        [DataMember] public bool IsEasyBackupAvailable { get; set; }
        [DataMember] public EasyBackupState EasybackupState { get; set; }
        [DataMember] public EnabledFeatures EnabledFeatures { get; set; }
        [DataMember] public string MainWindowTitle { get; set; }
    }

    /// <summary>
    /// Outcome of the sign-in call. Multi-factor results travel in MfaResult, not here.
    /// </summary>
    [DataContract]
    public enum GetAccountInfoResultEnum
    {
        [EnumMember] Success,
        [EnumMember] InvalidInputParameters,
        [EnumMember] InvalidUserNameOrPassword,
        [EnumMember] UnexpectedError,
        [EnumMember] CantLoginWithThisUserName,
        [EnumMember] AccountIsLockedBySecurityReason,
    }
}
