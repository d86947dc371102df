/*
 * Implements IClientService as an adapter that reaches the backend over two client stacks. Four
 * account and key-verification calls build a request for the generated SOAP proxy and map its
 * result back into the contract types. The calls in the IClientService region pass their arguments
 * straight to a WCF channel. Every remote call goes through one of two helpers, CallWebWithRetry
 * for SOAP and CallWebWithRetryWcf for WCF. Each helper gets an executor from the shared factory,
 * reads the endpoint URL from a first service instance, and lets the executor run a local function
 * that uses that instance once, creates fresh ones afterwards, ties cancellation to an abort of
 * the service and disposes it when done. GetAccountStorageConfiguration is not forwarded and
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Contracts.Infiniscale.BackupPolicy;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BareMetal.Requests;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BareMetal.Results;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BackupSet.Requests;
using VALSAFEN.Contracts.Infiniscale.DataContracts.BackupSet.Results;
using VALSAFEN.Contracts.Infiniscale.ImageStream;
using VALSAFEN.Contracts.Infiniscale.ProductActivation;
using VALSAFEN.Contracts.Infiniscale.Tokens;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Contracts.Shared;
using DataContractsAuth = VALSAFEN.Contracts.Infiniscale.DataContracts.Auth;
using DataContractsMfa = VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using DataContractUserAccount = VALSAFEN.Contracts.Infiniscale.DataContracts.UserAccount;
using DataContractsRansomware = VALSAFEN.Contracts.Infiniscale.DataContracts.Ransomware.Results;
using DataContractsRansomwareRequests = VALSAFEN.Contracts.Infiniscale.DataContracts.Ransomware.Requests;
using DataContractClientApplication = VALSAFEN.Contracts.Infiniscale.ClientApplication;
using WebContractApplicationUser = VALSAFEN.Contracts.Infiniscale.ApplicationUser;
using WebContractsProductActivation = VALSAFEN.Contracts.Infiniscale.ProductActivation;
using IWebService = VALSAFEN.Contracts.Shared.IWebService<VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService.IClientService>;

namespace VALSAFEN.SoapReferences
{
    using ClientServiceWcfReference = Contracts.Infiniscale.WebAPI.ClientService;

    /// <summary>
    /// Holds no state beyond the three factories set in the constructor, so no connection stays
    /// open between calls; each forwarded call creates and disposes its own executor and service
    /// objects.
    /// </summary>
    internal class ClientServiceProxy : IClientService
    {
        /// <summary>
        /// Produces a WCF service wrapper exposing Address, Channel, Abort and Dispose. It is
        /// called once up front to read the endpoint address, and again for each later invocation
        /// of the attempt function.
        /// </summary>
        private readonly Func<IWebService> _createWcfService;
        /// <summary>
        /// Produces a generated SOAP client; CallWebWithRetry reads its Url and calls Abort and
        /// Dispose on it.
        /// </summary>
        private readonly Func<ClientServiceReference.ClientService> _createSoapService;
        /// <summary>
        /// Supplies a new executor for every call, so cancellation and any repeated attempts are
        /// scoped to a single proxied operation.
        /// </summary>
        private readonly WebExecutorFactory _executorFactory;

        /// <summary>
        /// All three dependencies are required; a null argument fails here with
        /// ArgumentNullException rather than on the first remote call.
        /// </summary>
        public ClientServiceProxy(Func<IWebService> createWcfService, Func<ClientServiceReference.ClientService> createSoapService, WebExecutorFactory executorFactory)
        {
            if (createWcfService == null)
            {
                throw new ArgumentNullException(nameof(createWcfService));
            }

            if (createSoapService == null)
            {
                throw new ArgumentNullException(nameof(createSoapService));
            }

            if (executorFactory == null)
            {
                throw new ArgumentNullException(nameof(executorFactory));
            }

            _createWcfService = createWcfService;
            _createSoapService = createSoapService;
            _executorFactory = executorFactory;
        }

        /// <summary>
        /// Uses the SOAP path. The contract request is mapped to the SOAP request and sent, and the
        /// SOAP result is mapped back through the GetAccountInfoResult Convert overload.
        /// </summary>
        public GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest wcfRequest)
        {
            if (wcfRequest == null)
            {
                throw new ArgumentNullException(nameof(wcfRequest));
            }

            // Converted once before the executor runs, so every invocation of the attempt function
            // sends the same SOAP request object.
            var request = Convert(wcfRequest);

            // The result conversion runs inside the lambda, so an exception while mapping surfaces
            // inside the executor's call just as a transport failure would.
            return CallWebWithRetry(service => Convert(service.GetAccountInfo(request)));
        }

        /// <summary>
        /// SOAP path: copies the four request fields and returns only Result and Token from the
        /// SOAP result.
        /// </summary>
        public GetAuthenticationTokenResult GetAuthenticationToken(GetAuthenticationTokenRequest wcfRequest)
        {
            if (wcfRequest == null)
            {
                throw new ArgumentNullException(nameof(wcfRequest));
            }

            // AuthApps is converted with a nullable enum cast. That keeps null as null and
            // otherwise keeps the underlying numeric value: a source member whose value is 2
            // becomes the SOAP member whose value is 2, whatever its name.
            var request = new ClientServiceReference.GetAuthenticationTokenRequest
            {
                IpProvidedByClient = wcfRequest.IpProvidedByClient,
                Username = wcfRequest.Username,
                Password = wcfRequest.Password,
                AuthApps = (ClientServiceReference.AuthApps?)wcfRequest.AuthApps
            };

            // Reads the result's members directly, so it expects the SOAP call to return a
            // non-null result object.
            return CallWebWithRetry(service =>
            {
                var result = service.GetAuthenticationToken(request);
                return new GetAuthenticationTokenResult
                {
                    Result = result.Result,
                    Token = result.Token
                };
            });
        }

        /// <summary>
        /// SOAP path. The nested MethodResult is mapped by the MethodResultContract Convert
        /// overload, so a null Result in the SOAP reply stays null here.
        /// </summary>
        public VerifyEncryptionKeyResult VerifyEncryptionKey(VerifyEncryptionKeyRequest wcfRequest)
        {
            if (wcfRequest == null)
            {
                throw new ArgumentNullException(nameof(wcfRequest));
            }

            // The authentication token is forwarded alongside the user name and password; the
            // proxy sends whichever of them the caller set without choosing between them.
            var request = new ClientServiceReference.VerifyEncryptionKeyRequest
            {
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                EncryptionKeyHash = wcfRequest.EncryptionKeyHash,
                AuthenticationToken = wcfRequest.AuthenticationToken
            };

            // As in the other SOAP methods, the request is built outside the lambda and shared by
            // all invocations of it.
            return CallWebWithRetry(service =>
            {
                var result = service.VerifyEncryptionKey(request);
                return new VerifyEncryptionKeyResult
                {
                    Result = Convert(result.Result)
                };
            });
        }

        /// <summary>
        /// Same shape as VerifyEncryptionKey, but the request carries only user name, password and
        /// private-key hash, with no authentication token.
        /// </summary>
        public VerifyPrivateKeyResult VerifyPrivateKey(VerifyPrivateKeyRequest wcfRequest)
        {
            if (wcfRequest == null)
            {
                throw new ArgumentNullException(nameof(wcfRequest));
            }

            var request = new ClientServiceReference.VerifyPrivateKeyRequest
            {
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                PrivateKeyHash = wcfRequest.PrivateKeyHash
            };

            return CallWebWithRetry(service =>
            {
                var result = service.VerifyPrivateKey(request);
                return new VerifyPrivateKeyResult
                {
                    Result = Convert(result.Result)
                };
            });
        }

        /// <summary>
        /// Maps the account-info request and delegates ClientInfo and MfaData to their own
        /// overloads. Unlike those overloads, it rejects a null request rather than mapping it to
        /// null.
        /// </summary>
        private static ClientServiceReference.GetAccountInfoRequest Convert(
            GetAccountInfoRequest wcfRequest)
        {
            if (wcfRequest == null)
            {
                throw new ArgumentNullException(nameof(wcfRequest));
            }

            return new ClientServiceReference.GetAccountInfoRequest()
            {
                AdfsRstResponseSerialized = wcfRequest.AdfsRstResponseSerialized,
                AuthenticationToken = wcfRequest.AuthenticationToken,
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                ClientInfo = Convert(wcfRequest.ClientInfo),
                MfaData = Convert(wcfRequest.MfaData)
            };
        }

        /// <summary>
        /// Returns null for null input, so an absent MFA block is sent as absent.
        /// DeviceAuthDuration goes through EnumConverter, while AuthApp uses a plain nullable cast
        /// that keeps the numeric value.
        /// </summary>
        private static ClientServiceReference.MfaData Convert(DataContractsMfa.MfaData data)
        {
            if (data == null)
            {
                return null;
            }

            return new ClientServiceReference.MfaData
            {
                DeviceAuthDuration = Utils.Helpers.EnumConverter<global::VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa.DeviceAuthDuration, global::VALSAFEN.SoapReferences.ClientServiceReference.DeviceAuthDuration>(data.DeviceAuthDuration),
                DeviceId = data.DeviceId,
                EffectiveAuthenticationToken = data.EffectiveAuthenticationToken,
                ExecutorAuthenticationToken = data.ExecutorAuthenticationToken,
                IpDetectedByServer = data.IpDetectedByServer,
                IpProvidedByClient = data.IpProvidedByClient,
                Pin = data.Pin,
                SuppressMfaChecks = data.SuppressMfaChecks,
                AuthApp = (ClientServiceReference.AuthApps?)data.AuthApp
            };
        }

        /// <summary>
        /// Field-by-field copy of the client description. OsBits and OsType go through
        /// EnumConverter and the remaining fields are assigned directly; null input yields null.
        /// </summary>
        private static ClientServiceReference.ClientInfo Convert(DataContractClientApplication.ClientInfo clientInfo)
        {
            if (clientInfo == null)
            {
                return null;
            }

            return new ClientServiceReference.ClientInfo()
            {
                UserName = clientInfo.UserName,
                ClrVersion = clientInfo.ClrVersion,
                EntityID = clientInfo.EntityID,
                InstallationDir = clientInfo.InstallationDir,
                SystemName = clientInfo.SystemName,
                InstallationId = clientInfo.InstallationId,
                IpAddress = clientInfo.IpAddress,
                OperatingSystem = clientInfo.OperatingSystem,
                OsCulture = clientInfo.OsCulture,
                OsServicePack = clientInfo.OsServicePack,
                OsVersion = clientInfo.OsVersion,
                OsWinProductType = clientInfo.OsWinProductType,
                OsWinSuiteMask = clientInfo.OsWinSuiteMask,
                PowerShellVersion = clientInfo.PowerShellVersion,
                ProductBuildForEntityId = clientInfo.ProductBuildForEntityId,
                ProductBuildType = clientInfo.ProductBuildType,
                ProductName = clientInfo.ProductName,
                ProductVersion = clientInfo.ProductVersion,
                OsBits = Utils.Helpers.EnumConverter<global::VALSAFEN.Contracts.Infiniscale.ClientApplication.OsBits, global::VALSAFEN.SoapReferences.ClientServiceReference.OsBits>(clientInfo.OsBits),
                OsType = Utils.Helpers.EnumConverter<global::VALSAFEN.Contracts.Infiniscale.ClientApplication.OsType, global::VALSAFEN.SoapReferences.ClientServiceReference.OsType>(clientInfo.OsType),
                ApplicationVersion = clientInfo.ApplicationVersion,
            };
        }

        /// <summary>
        /// Maps the SOAP account-info result back into the contract type. Three enum fields (state,
        /// MFA result, result code) go through EnumConverter, and the nested features and account
        /// objects go through overloads that turn null into null. The result itself is read without
        /// a null check.
        /// </summary>
        private static GetAccountInfoResult Convert(
            ClientServiceReference.GetAccountInfoResult result)
        {
            return new GetAccountInfoResult()
            {
                EasybackupState = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.EasyBackupState, global::VALSAFEN.Contracts.Infiniscale.UserAccount.EasyBackupState>(result.EasybackupState),
                IsEasyBackupAvailable = result.IsEasyBackupAvailable,
                MainWindowTitle = result.MainWindowTitle,
                NeedPin = result.NeedPin,
                ServerSideErrorMessage = result.ServerSideErrorMessage,
                MfaResult = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.MfaAuthStateEnum, global::VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa.MfaAuthStateEnum>(result.MfaResult),
                Result = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.GetAccountInfoResultEnum, global::VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService.GetAccountInfoResultEnum>(result.Result),
                EnabledFeatures = Convert(result.EnabledFeatures),
                AccountInfo = Convert(result.AccountInfo)
            };
        }

        /// <summary>
        /// Copies the seven feature flags one to one. A null features contract yields null, so
        /// EnabledFeatures on the converted result can be null.
        /// </summary>
        private static global::VALSAFEN.Contracts.Infiniscale.UserAccount.EnabledFeatures Convert(
            ClientServiceReference.EnabledFeaturesContract features)
        {
            if (features == null)
            {
                return null;
            }

            return new global::VALSAFEN.Contracts.Infiniscale.UserAccount.EnabledFeatures()
            {
                AdvancedFolder =
                    features.AdvancedFolder,
                BandwidthThrottling =
                    features.BandwidthThrottling,
                BareMetal =
                    features.BareMetal,
                CongratulationsStep =
                    features.CongratulationsStep,
                Exchange =
                    features.Exchange,
                LocalBackup =
                    features.LocalBackup,
                Sql =
                    features.Sql
            };
        }

        /// <summary>
        /// Copies the account contract into AccountInfo, including the authentication token and its
        /// validity in ticks. Six fields go through EnumConverter: security type, status, account
        /// type, trial type, payment frequency and PIN transport. All others are assigned directly,
        /// and null input yields null.
        /// </summary>
        private static AccountInfo Convert(ClientServiceReference.AccountInfoContract accountInfo)
        {
            if (accountInfo == null)
            {
                return null;
            }

            return new AccountInfo
            {
                AccountSecurityType = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.AccountSecurityType, global::VALSAFEN.Contracts.Infiniscale.UserAccount.AccountSecurityType>(accountInfo.AccountSecurityType),
                AccountSizeInMB = accountInfo.AccountSizeInMB,
                AccountSizeText = accountInfo.AccountSizeText,
                AccountStatus = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.UserAccountStatus, global::VALSAFEN.Contracts.Infiniscale.UserAccount.UserAccountStatus>(accountInfo.AccountStatus),
                AccountType = Utils.Helpers.EnumConverter<ClientServiceReference.UserAccountType, global::VALSAFEN.Contracts.Infiniscale.UserAccount.UserAccountType>(accountInfo.AccountType),
                UserName = accountInfo.UserName,
                FirstName = accountInfo.FirstName,
                Email = accountInfo.Email,
                EntityID = accountInfo.EntityID,
                CustomerTypeCode = accountInfo.CustomerTypeCode,
                IsProfileAvailable = accountInfo.IsProfileAvailable,
                TrialType = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.TrialType, global::VALSAFEN.Contracts.Infiniscale.UserAccount.TrialType>(accountInfo.TrialType),
                SignupDate = accountInfo.SignupDate,
                SuspensionDate = accountInfo.SuspensionDate,
                TrialDays = accountInfo.TrialDays,
                PlanStartDate = accountInfo.PlanStartDate,
                PlanEndDate = accountInfo.PlanEndDate,
                CurrencyCode = accountInfo.CurrencyCode,
                Price = accountInfo.Price,
                PaymentFrequency = Utils.Helpers.EnumConverter<ClientServiceReference.PaymentFrequency, global::VALSAFEN.Contracts.Infiniscale.UserAccount.PaymentFrequency>(accountInfo.PaymentFrequency),
                PaymentStartDate = accountInfo.PaymentStartDate,
                BackupServerName = accountInfo.BackupServerName,
                LicenseKey = accountInfo.LicenseKey,
                ProductType = accountInfo.ProductType,
                PaymentPlanId = accountInfo.PaymentPlanId,
                EntityName = accountInfo.EntityName,
                IsMonitored = accountInfo.IsMonitored,
                AuthenticationToken = accountInfo.AuthenticationToken,
                AuthenticationTokenValidForTicks = accountInfo.AuthenticationTokenValidForTicks,
                IsEntityAdministrator = accountInfo.IsEntityAdministrator,
                AdministratedEntityId = accountInfo.AdministratedEntityId,
                AdministratedEntityName = accountInfo.AdministratedEntityName,
                UsedSpace = accountInfo.UsedSpace,
                IsSubaccount = accountInfo.IsSubaccount,
                UploadServerName = accountInfo.UploadServerName,
                AllowUploadOverAccountSize = accountInfo.AllowUploadOverAccountSize,
                AccountOverQuotaRatio = accountInfo.AccountOverQuotaRatio,
                ClientThreadsCount = accountInfo.ClientThreadsCount,
                ClientRecoveryThreadLimit = accountInfo.ClientRecoveryThreadLimit,
                EndGuardEnabled = accountInfo.EndGuardEnabled,
                DeleteBackupDataEnabled = accountInfo.DeleteBackupDataEnabled,
                LocaleID = accountInfo.LocaleID,
                ReplicateUploadedData = accountInfo.ReplicateUploadedData,
                AutoUpgradeClientApp = accountInfo.AutoUpgradeClientApp,
                PhoneNumber = accountInfo.PhoneNumber,
                IsBackupBlockedDueToAccountOverQuota = accountInfo.IsBackupBlockedDueToAccountOverQuota,
                DataCenterCountryCodeIsoA2 = accountInfo.DataCenterCountryCodeIsoA2,
                IsMfaRequired = accountInfo.IsMfaRequired,
                MfaPinTransport = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.ClientServiceReference.PinTransport, global::VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa.PinTransport>(accountInfo.MfaPinTransport)
            };
        }

        /// <summary>
        /// Maps Code, Message and Result one to one; null in gives null out.
        /// </summary>
        private static MethodResult Convert(ClientServiceReference.MethodResultContract methodResult)
        {
            if (methodResult == null)
            {
                return null;
            }

            return new MethodResult
            {
                Code = methodResult.Code,
                Message = methodResult.Message,
                Result = methodResult.Result
            };
        }
        /// <summary>
        /// WCF counterpart of CallWebWithRetry, with the same attempt handling. The call receives
        /// the wrapper's Channel, the IClientService proxy, rather than the wrapper itself.
        /// </summary>
        private TResult CallWebWithRetryWcf<TResult>(Func<ClientServiceWcfReference.IClientService, TResult> call)
        {
            // A new executor for each call, so the Cancel registration below and the URL passed to
            // Execute belong to this call only.
            var executor = _executorFactory.CreateExecutor();

            // Created before Execute so its address can be passed as the URL. The first invocation
            // of WebFunc then reuses it instead of building another.
            var firstService = _createWcfService();
            string url = firstService.Address.ToString();

            // The executor receives the URL and the local function. If it invokes WebFunc more
            // than once, each invocation after the first builds its own service from the factory.
            return executor.Execute(url, null, WebFunc, null);

            TResult WebFunc()
            {
                // The first invocation takes the pre-built service. Once firstService is cleared,
                // later invocations fall back to the factory, so no invocation reuses an instance
                // that a previous one disposed.
                var service = firstService ?? _createWcfService();

                try
                {
                    // While the call runs, signalling executor.Cancel aborts this service. The
                    // registration is disposed when the using block ends, so a later cancellation
                    // cannot abort an instance that has already finished.
                    using (executor.Cancel.Register(() => service.Abort()))
                    {
                        // Cleared before the call rather than after. Even when the call throws,
                        // the shared instance is not handed to a later invocation after the
                        // finally block has disposed it.
                        firstService = null;

                        return call(service.Channel);
                    }
                }
                finally
                {
                    // Runs on success and on failure, so each attempt's service is disposed once
                    // the call and its abort hook are done.
                    service?.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs a SOAP call through a fresh executor. firstService is a captured local shared with
        /// WebFunc: it starts as the instance whose Url is read and becomes null as soon as an
        /// invocation takes it.
        /// </summary>
        private TResult CallWebWithRetry<TResult>(Func<ClientServiceReference.ClientService, TResult> call)
        {
            var executor = _executorFactory.CreateExecutor();

            // Built up front so its Url can be handed to the executor; the first invocation of
            // WebFunc uses it.
            var firstService = _createSoapService();
            string url = firstService.Url;

            return executor.Execute(url, null, WebFunc, null);

            // Invoked by the executor. Each invocation is one attempt that owns exactly one
            // service instance and disposes it.
            TResult WebFunc()
            {
                var service = firstService ?? _createSoapService();

                try
                {
                    // Same cancellation hook as the WCF helper, except that Abort is called on the
                    // generated SOAP client object itself.
                    using (executor.Cancel.Register(() => service.Abort()))
                    {
                        firstService = null;

                        return call(service);
                    }
                }
                finally
                {
                    // Disposal happens even when the call throws, and only after the using block
                    // has already released the abort registration.
                    service?.Dispose();
                }
            }
        }
        #region IClientService

        /// <summary>
        /// The members below forward to the WCF channel, passing arguments and results through
        /// unchanged. No null checks or mapping are done here, so a null request reaches the
        /// channel as is.
        /// </summary>
        public AddProductActivationResult AddProductActivation(AddProductActivationRequest request) => CallWebWithRetryWcf(service => service.AddProductActivation(request));

        public AssignPolicyResult AssignPolicy(AssignPolicyRequest assignPolicyRequest) => CallWebWithRetryWcf(service => service.AssignPolicy(assignPolicyRequest));

        /// <summary>
        /// C# does not allow out parameters inside a lambda. The service's out values are therefore
        /// written to captured locals and copied to the caller's out parameters after the call
        /// returns.
        /// </summary>
        public ResultCode Authenticate(string userName, string password, out UserAccountStatus accountStatus, out string backupServerName)
        {
            // for passing params to lambda
            var status = UserAccountStatus.Normal;
            // These start values are what the caller receives if the lambda never reaches the
            // service call; otherwise the service's out values replace them.
            var name = string.Empty;

            var code = CallWebWithRetryWcf(service => service.Authenticate(userName, password, out status, out name));

            backupServerName = name;
            accountStatus = status;
            return code;
        }

        public MethodResult ChangeAccountPassword(string userName, string password, string newPassword) => CallWebWithRetryWcf(service => service.ChangeAccountPassword(userName, password, newPassword));

        public ChangeAccountSecurityTypeResult ChangeAccountSecurityType(ChangeAccountSecurityTypeRequest request) => CallWebWithRetryWcf(service => service.ChangeAccountSecurityType(request));

        public DataContractUserAccount.ChangeEasybackupStateResponse ChangeEasybackupState(ChangeEasybackupStateRequest request) => CallWebWithRetryWcf(service => service.ChangeEasybackupState(request));

        public CreateAccountResult CreateAccount(CreateAccountRequest request) => CallWebWithRetryWcf(service => service.CreateAccount(request));

        public CreateAccountByTokenResult CreateAccountByToken(CreateAccountByTokenRequest createAccountByTokenRequest) => CallWebWithRetryWcf(service => service.CreateAccountByToken(createAccountByTokenRequest));

        public CreateAndSendResetPasswordLinkResult CreateAndSendResetPasswordLink(CreateAndSendResetPasswordLinkRequest request) => CallWebWithRetryWcf(service => service.CreateAndSendResetPasswordLink(request));

        public MethodResult CreateTrialAccount(string firstName, string userName, string password, string email, string customerTypeCode, bool isUltraSafe, string secretQuestion, string answer, string referralCode, string phoneNumber) => CallWebWithRetryWcf(service => service.CreateTrialAccount(firstName, userName, password, email, customerTypeCode, isUltraSafe, secretQuestion, answer, referralCode, phoneNumber));

        public DeleteBackupSetResult DeepDeleteBackupSet(DeleteBackupSetRequest request) => CallWebWithRetryWcf(service => service.DeepDeleteBackupSet(request));

        /// <summary>
        /// Same out-parameter pattern: the paged listing's total count and item array come back
        /// through captured locals.
        /// </summary>
        public MethodResult GetAccountFilesAndFolders(string userName, string password, string serverName, string systemName, string path, ClientServiceWcfReference.SortField sortField, ClientServiceWcfReference.SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out ClientServiceWcfReference.FileInfo[] items)
        {
            // for passing params to lambda
            int tempTotalCount = 0;
            // An empty array rather than null, so even the start value is a usable array.
            ClientServiceWcfReference.FileInfo[] tempItems = new ClientServiceWcfReference.FileInfo[0];

            var code = CallWebWithRetryWcf(service => service.GetAccountFilesAndFolders(userName, password, serverName, systemName, path, sortField,
            sortDirection, startIndex, pageSize, out tempTotalCount, out tempItems));

            totalCount = tempTotalCount;
            items = tempItems;
            return code;
        }

        public GetAccountInfoFastResult GetAccountInfoFast(GetAccountInfoFastRequest request) => CallWebWithRetryWcf(service => service.GetAccountInfoFast(request));

        public GetAccountLicensesResult GetAccountLicenses(GetAccountLicensesRequest request) => CallWebWithRetryWcf(service => service.GetAccountLicenses(request));

        public ClientServiceWcfReference.GetAccountPasswordAsAdminResult GetAccountPasswordAsAdmin(ClientServiceWcfReference.GetAccountPasswordAsAdminRequest request) => CallWebWithRetryWcf(service => service.GetAccountPasswordAsAdmin(request));

        /// <summary>
        /// Same out-parameter pattern, with the system list copied out after the call.
        /// </summary>
        public MethodResult GetAccountSystems(string userName, string password, string serverName, out ClientServiceWcfReference.SystemInfo[] systems)
        {
            // for passing params to lambda
            var infos = new ClientServiceWcfReference.SystemInfo[0];

            var code = CallWebWithRetryWcf(service => service.GetAccountSystems(userName, password, serverName, out infos));

            systems = infos;
            return code;
        }

        /// <summary>
        /// Same out-parameter pattern; the used space is passed through without any unit
        /// conversion.
        /// </summary>
        public ResultCode GetAccountUsedSpace(string userName, string password, out long usedSpaceInKB)
        {
            // for passing params to lambda
            var used = 0L;

            var code = CallWebWithRetryWcf(service => service.GetAccountUsedSpace(userName, password, out used));

            usedSpaceInKB = used;
            return code;
        }

        public GetAdfsBackupAccountResult GetAdfsBackupAccount(GetAdfsBackupAccountRequest request) => CallWebWithRetryWcf(service => service.GetAdfsBackupAccount(request));

        public WebContractApplicationUser.GetApplicationUserResponse GetApplicationUserInfo(string username, string password, string authenticationToken, WebContractApplicationUser.GetAppUserAdditionalParameters additionalParameters) => CallWebWithRetryWcf(service => service.GetApplicationUserInfo(username, password, authenticationToken, additionalParameters));

        public DataContractUserAccount.GetApplicationUserInfoFastResult GetApplicationUserInfoFast(DataContractUserAccount.GetApplicationUserInfoFastRequest request) => CallWebWithRetryWcf(service => service.GetApplicationUserInfoFast(request));

        public GetBackupAccountSettingsResult GetBackupAccountSettings(GetBackupAccountSettingsRequest request) => CallWebWithRetryWcf(service => service.GetBackupAccountSettings(request));

        public GetBackupPolicyResponse GetBackupPolicyForAccount(string accountName, string password, string systemName) => CallWebWithRetryWcf(service => service.GetBackupPolicyForAccount(accountName, password, systemName));

        public GetBackupSetResult GetBackupSet(GetBackupSetRequest request) => CallWebWithRetryWcf(service => service.GetBackupSet(request));

        public GetBareMetalSettingsResult GetBareMetalSettings(GetBareMetalSettingsRequest request) => CallWebWithRetryWcf(service => service.GetBareMetalSettings(request));

        /// <summary>
        /// Same out-parameter pattern for the version array of the given file.
        /// </summary>
        public MethodResult GetFileVersions(string userName, string password, string serverName, long fileID, out ClientServiceWcfReference.FileVersion[] fileVersions)
        {
            // for passing params to lambda
            var versions = new ClientServiceWcfReference.FileVersion[0];

            var code = CallWebWithRetryWcf(service => service.GetFileVersions(userName, password, serverName, fileID, out versions));

            fileVersions = versions;
            return code;
        }

        public GetImageStreamSettingsResult GetImageStreamSettings(GetImageStreamSettingsRequest request) => CallWebWithRetryWcf(service => service.GetImageStreamSettings(request));

        public GetPasswordByTokenResult GetPasswordByToken(GetPasswordByTokenRequest getPasswordByTokenRequest) => CallWebWithRetryWcf(service => service.GetPasswordByToken(getPasswordByTokenRequest));

        public DataContractsRansomware.GetRansomwareSettingsResult GetRansomwareSettings(DataContractsRansomwareRequests.GetRansomwareSettingsRequest request) => CallWebWithRetryWcf(service => service.GetRansomwareSettings(request));

        public GetTrialPlanByCTCResult GetTrialPlanByCTC(GetTrialPlanByCTCRequest request) => CallWebWithRetryWcf(service => service.GetTrialPlanByCTC(request));

        public IsTokenValidResult IsActivationCodeValid(IsTokenValidRequest request) => CallWebWithRetryWcf(service => service.IsActivationCodeValid(request));

        public DataContractsMfa.RequestPinResult RequestPin(DataContractsMfa.RequestPinRequest request) => CallWebWithRetryWcf(service => service.RequestPin(request));

        public ResetPasswordResult ResetPassword(ResetPasswordRequest request) => CallWebWithRetryWcf(service => service.ResetPassword(request));

        public DataContractUserAccount.ResolveUpdateChannelUrlResult ResolveUpdateChannelUrl(DataContractUserAccount.ResolveUpdateChannelRequest request) => CallWebWithRetryWcf(service => service.ResolveUpdateChannelUrl(request));

        public DataContractUserAccount.ResolveUrlResult ResolveUrl(DataContractUserAccount.ResolveUrlRequest request) => CallWebWithRetryWcf(service => service.ResolveUrl(request));

        /// <summary>
        /// The largest out-parameter wrapper. Every search filter, including the nullable size and
        /// date bounds, is forwarded unchanged, so a null bound reaches the service as null.
        /// </summary>
        public MethodResult SearchFilesEx(string userName, string password, string serverName, string systemName, string path, bool searchInSubfolders, string fileName, string fileType, string fileExtensions, long? fileSizeInKbFrom, long? fileSizeInKbTo, DateTime? backupDateFrom, DateTime? backupDateTo, ClientServiceWcfReference.SortField sortField, ClientServiceWcfReference.SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out ClientServiceWcfReference.FileInfo[] items)
        {
            // for passing params to lambda
            var tempTotalCount = 0;
            var tempItems = new ClientServiceWcfReference.FileInfo[0];

            // The lambda captures all nineteen arguments, including the two out locals, so a
            // repeated invocation sends the same filters again.
            var code = CallWebWithRetryWcf(service => service.SearchFilesEx(userName, password, serverName, systemName, path, searchInSubfolders,
            fileName, fileType, fileExtensions, fileSizeInKbFrom, fileSizeInKbTo, backupDateFrom, backupDateTo, sortField,
            sortDirection, startIndex, pageSize, out tempTotalCount, out tempItems));

            totalCount = tempTotalCount;
            items = tempItems;
            return code;
        }

        public SetBackupSetResult SetBackupSet(SetBackupSetRequest request) => CallWebWithRetryWcf(service => service.SetBackupSet(request));

        public SetBareMetalSettingsResult SetBareMetalSettings(SetBareMetalSettingsRequest request) => CallWebWithRetryWcf(service => service.SetBareMetalSettings(request));

        public SetImageStreamSettingsResult SetImageStreamSettings(SetImageStreamSettingsRequest request) => CallWebWithRetryWcf(service => service.SetImageStreamSettings(request));

        public ResultCode UpgradeAccountToAdmin(string username, string password) => CallWebWithRetryWcf(service => service.UpgradeAccountToAdmin(username, password));

        public ClientServiceWcfReference.MonitoredEntitiesValidationResponse ValidateMonitoredEntitiesByAuthToken(ClientServiceWcfReference.MonitoredEntitiesValidationRequest request) => CallWebWithRetryWcf(service => service.ValidateMonitoredEntitiesByAuthToken(request));

        /// <summary>
        /// TResult is inferred as bool here, so the channel's return value comes back directly.
        /// </summary>
        public bool ValidateMonitoredUsernameByAuthToken(string authenticationToken, string username) => CallWebWithRetryWcf(service => service.ValidateMonitoredUsernameByAuthToken(authenticationToken, username));

        /// <summary>
        /// The returned list uses the WCF contract's KeyValuePair type, not
        /// System.Collections.Generic.KeyValuePair.
        /// </summary>
        public List<ClientServiceWcfReference.KeyValuePair<string, bool>> ValidateMonitoredUsernamesByAuthToken(string authenticationToken, List<string> usernames) => CallWebWithRetryWcf(service => service.ValidateMonitoredUsernamesByAuthToken(authenticationToken, usernames));

        /// <summary>
        /// Not forwarded to either stack: every call throws NotSupportedException without creating
        /// an executor or a service.
        /// </summary>
        public GetAccountStorageConfigurationResult GetAccountStorageConfiguration(GetAccountStorageConfigurationRequest request) => throw new NotSupportedException();
        #endregion
    }
}
