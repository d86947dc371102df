/*
 * Declares the client service's operations as a WCF service contract. Most calls take one request
 * contract and return one result contract. Older calls take credentials as plain parameters and
 * hand back data through out parameters, which WCF returns as parts of the reply. Same-named types
 * exist in several contracts namespaces, so many are reached through aliases.
 * ClientServiceWcfReference aliases this contract's own namespace.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VALSAFEN.Contracts.Infiniscale.BackupPolicy;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BareMetal.Requests;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BareMetal.Results;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BackupSet.Requests;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BackupSet.Results;
using VALSAFEN.Contracts.Infiniscale.ImageStream;
using VALSAFEN.Contracts.Infiniscale.ProductActivation;
using VALSAFEN.Contracts.Infiniscale.Tokens;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Shared;
using DataContractsMfa = VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using DataContractUserAccount = VALSAFEN.Contracts.Infiniscale.DataContracts.UserAccount;
using DataContractsRansomware = VALSAFEN.Contracts.Infiniscale.DataContracts.Ransomware.Results;
using DataContractsRansomwareRequests = VALSAFEN.Contracts.Infiniscale.DataContracts.Ransomware.Requests;
using WebContractApplicationUser = VALSAFEN.Contracts.Infiniscale.ApplicationUser;
using ClientServiceWcfReference = VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;

namespace VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService
{
    /// <summary>
    /// The client service of the online backup service (WCF, SOAP 1.2). Actions are
    /// the contract namespace + "IClientService/" + operation name, e.g. "http://dorbevex.com/IClientService/RequestPin".
    /// </summary>
    [ServiceContract(Namespace = "http://dorbevex.com/", Name = "IClientService")]
    public interface IClientService
    {
        /// <summary>
        /// Takes the sign-in request. The security code goes in MfaData.Pin, and RequestPin is the
        /// operation that asks the service to send one.
        /// </summary>
        [OperationContract]
        GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest wcfRequest);

        [OperationContract]
        GetAuthenticationTokenResult GetAuthenticationToken(GetAuthenticationTokenRequest wcfRequest);

        [OperationContract]
        VerifyEncryptionKeyResult VerifyEncryptionKey(VerifyEncryptionKeyRequest wcfRequest);

        [OperationContract]
        VerifyPrivateKeyResult VerifyPrivateKey(VerifyPrivateKeyRequest wcfRequest);

        [OperationContract]
        AddProductActivationResult AddProductActivation(AddProductActivationRequest request);

        [OperationContract]
        AssignPolicyResult AssignPolicy(AssignPolicyRequest assignPolicyRequest);

        /// <summary>
        /// The ResultCode is the return value; the account status and backup server name come back
        /// as out parameters. Parameter names become element names in the message, so renaming one
        /// changes the wire contract.
        /// </summary>
        [OperationContract]
        ResultCode Authenticate(string userName, string password, out UserAccountStatus accountStatus, out string backupServerName);

        [OperationContract]
        MethodResult ChangeAccountPassword(string userName, string password, string newPassword);

        [OperationContract]
        ChangeAccountSecurityTypeResult ChangeAccountSecurityType(ChangeAccountSecurityTypeRequest request);

        /// <summary>
        /// The response type comes from the DataContracts.UserAccount alias. The request type is
        /// resolved from the unaliased namespaces.
        /// </summary>
        [OperationContract]
        DataContractUserAccount.ChangeEasybackupStateResponse ChangeEasybackupState(ChangeEasybackupStateRequest request);

        [OperationContract]
        CreateAccountResult CreateAccount(CreateAccountRequest request);

        [OperationContract]
        CreateAccountByTokenResult CreateAccountByToken(CreateAccountByTokenRequest createAccountByTokenRequest);

        [OperationContract]
        CreateAndSendResetPasswordLinkResult CreateAndSendResetPasswordLink(CreateAndSendResetPasswordLinkRequest request);

        /// <summary>
        /// Ten positional parameters, all strings except isUltraSafe. They are bound by name in the
        /// message, so order and names both have to match the service.
        /// </summary>
        [OperationContract]
        MethodResult CreateTrialAccount(string firstName, string userName, string password, string email, string customerTypeCode, bool isUltraSafe, string secretQuestion, string answer, string referralCode, string phoneNumber);

        /// <summary>
        /// Takes the same DeleteBackupSetRequest contract that the backup-set namespace defines for
        /// deletion.
        /// </summary>
        [OperationContract]
        DeleteBackupSetResult DeepDeleteBackupSet(DeleteBackupSetRequest request);

        /// <summary>
        /// Credentials travel as plain parameters. totalCount and one page of FileInfo items come
        /// back through out parameters. SortField, SortDirection and FileInfo are qualified through
        /// the alias to this namespace.
        /// </summary>
        [OperationContract]
        MethodResult GetAccountFilesAndFolders(string userName, string password, string serverName, string systemName, string path, ClientServiceWcfReference.SortField sortField, ClientServiceWcfReference.SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out ClientServiceWcfReference.FileInfo[] items);

        [OperationContract]
        GetAccountInfoFastResult GetAccountInfoFast(GetAccountInfoFastRequest request);

        [OperationContract]
        GetAccountLicensesResult GetAccountLicenses(GetAccountLicensesRequest request);

        /// <summary>
        /// Both types are qualified through the alias to this namespace.
        /// </summary>
        [OperationContract]
        ClientServiceWcfReference.GetAccountPasswordAsAdminResult GetAccountPasswordAsAdmin(ClientServiceWcfReference.GetAccountPasswordAsAdminRequest request);

        /// <summary>
        /// The systems come back as an out array of SystemInfo, with MethodResult as the status.
        /// </summary>
        [OperationContract]
        MethodResult GetAccountSystems(string userName, string password, string serverName, out ClientServiceWcfReference.SystemInfo[] systems);

        /// <summary>
        /// The used space comes back as an out parameter in kilobytes, going by its name.
        /// ResultCode reports the status.
        /// </summary>
        [OperationContract]
        ResultCode GetAccountUsedSpace(string userName, string password, out long usedSpaceInKB);

        [OperationContract]
        GetAdfsBackupAccountResult GetAdfsBackupAccount(GetAdfsBackupAccountRequest request);

        /// <summary>
        /// Takes a user name, password and token as separate parameters, plus the member-less
        /// additional-parameters contract.
        /// </summary>
        [OperationContract]
        WebContractApplicationUser.GetApplicationUserResponse GetApplicationUserInfo(string username, string password, string authenticationToken, WebContractApplicationUser.GetAppUserAdditionalParameters additionalParameters);

        [OperationContract]
        DataContractUserAccount.GetApplicationUserInfoFastResult GetApplicationUserInfoFast(DataContractUserAccount.GetApplicationUserInfoFastRequest request);

        [OperationContract]
        GetBackupAccountSettingsResult GetBackupAccountSettings(GetBackupAccountSettingsRequest request);

        /// <summary>
        /// Credentials and the system name are passed as plain strings. The response contract has
        /// no members.
        /// </summary>
        [OperationContract]
        GetBackupPolicyResponse GetBackupPolicyForAccount(string accountName, string password, string systemName);

        [OperationContract]
        GetBackupSetResult GetBackupSet(GetBackupSetRequest request);

        [OperationContract]
        GetBareMetalSettingsResult GetBareMetalSettings(GetBareMetalSettingsRequest request);

        /// <summary>
        /// The versions come back as an out array for one fileID.
        /// </summary>
        [OperationContract]
        MethodResult GetFileVersions(string userName, string password, string serverName, long fileID, out ClientServiceWcfReference.FileVersion[] fileVersions);

        [OperationContract]
        GetImageStreamSettingsResult GetImageStreamSettings(GetImageStreamSettingsRequest request);

        [OperationContract]
        GetPasswordByTokenResult GetPasswordByToken(GetPasswordByTokenRequest getPasswordByTokenRequest);

        /// <summary>
        /// Two aliases are needed because the ransomware request and result live in separate
        /// namespaces.
        /// </summary>
        [OperationContract]
        DataContractsRansomware.GetRansomwareSettingsResult GetRansomwareSettings(DataContractsRansomwareRequests.GetRansomwareSettingsRequest request);

        [OperationContract]
        GetTrialPlanByCTCResult GetTrialPlanByCTC(GetTrialPlanByCTCRequest request);

        /// <summary>
        /// Reuses the token-check contracts for activation codes.
        /// </summary>
        [OperationContract]
        IsTokenValidResult IsActivationCodeValid(IsTokenValidRequest request);

        /// <summary>
        /// The result's MfaResult gives the multi-factor state. Info gives the transport and masked
        /// destination of a code that was sent.
        /// </summary>
        [OperationContract]
        DataContractsMfa.RequestPinResult RequestPin(DataContractsMfa.RequestPinRequest request);

        [OperationContract]
        ResetPasswordResult ResetPassword(ResetPasswordRequest request);

        [OperationContract]
        DataContractUserAccount.ResolveUpdateChannelUrlResult ResolveUpdateChannelUrl(DataContractUserAccount.ResolveUpdateChannelRequest request);

        [OperationContract]
        DataContractUserAccount.ResolveUrlResult ResolveUrl(DataContractUserAccount.ResolveUrlRequest request);

        /// <summary>
        /// Nineteen parameters, two of them out. The size and date bounds are nullable and may be
        /// sent as null. Paging and sorting work as in GetAccountFilesAndFolders.
        /// </summary>
        [OperationContract]
        MethodResult SearchFilesEx(string userName, string password, string serverName, string systemName, string path, bool searchInSubfolders, string fileName, string fileType, string fileExtensions, long? fileSizeInKbFrom, long? fileSizeInKbTo, DateTime? backupDateFrom, DateTime? backupDateTo, ClientServiceWcfReference.SortField sortField, ClientServiceWcfReference.SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out ClientServiceWcfReference.FileInfo[] items);

        [OperationContract]
        SetBackupSetResult SetBackupSet(SetBackupSetRequest request);

        [OperationContract]
        SetBareMetalSettingsResult SetBareMetalSettings(SetBareMetalSettingsRequest request);

        [OperationContract]
        SetImageStreamSettingsResult SetImageStreamSettings(SetImageStreamSettingsRequest request);

        /// <summary>
        /// Credentials are passed as plain parameters, and only a ResultCode comes back.
        /// </summary>
        [OperationContract]
        ResultCode UpgradeAccountToAdmin(string username, string password);

        /// <summary>
        /// Both types are qualified through the alias to this namespace.
        /// </summary>
        [OperationContract]
        ClientServiceWcfReference.MonitoredEntitiesValidationResponse ValidateMonitoredEntitiesByAuthToken(ClientServiceWcfReference.MonitoredEntitiesValidationRequest request);

        /// <summary>
        /// Authorised by a token, not a password. Returns a plain bool for a single user name.
        /// </summary>
        [OperationContract]
        bool ValidateMonitoredUsernameByAuthToken(string authenticationToken, string username);

        /// <summary>
        /// KeyValuePair here is the type in this contract namespace, reached through the alias, not
        /// System.Collections.Generic's. The result pairs a user name with a flag.
        /// </summary>
        [OperationContract]
        List<ClientServiceWcfReference.KeyValuePair<string, bool>> ValidateMonitoredUsernamesByAuthToken(string authenticationToken, List<string> usernames);

        /// <summary>
        /// A request/result pair like the other newer calls.
        /// </summary>
        [OperationContract]
        GetAccountStorageConfigurationResult GetAccountStorageConfiguration(GetAccountStorageConfigurationRequest request);
    }
}
