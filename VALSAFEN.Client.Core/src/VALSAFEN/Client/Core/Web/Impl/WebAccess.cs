using System;
using System.Security;
using System.Threading;
using Operations.Logger;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Web.SignUp;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Contracts.Infiniscale.ClientApplication;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Auth;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web.Impl
{
    /// <summary>
    /// The account calls of the client service: sign-in (account info), sign-up of a trial,
    /// UltraSafeMAX passphrase, security code. Each call makes its own client from the binding;
    /// cancelling the token aborts the call in progress.
    /// </summary>
    public class WebAccess
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<WebAccess>();

        private readonly IWebBinding binding;

        private WebAccess(IWebBinding binding)
        {
            this.binding = binding;
        }

        public static WebAccess New(IWebBinding binding)
        {
            if (binding == null)
            {
                throw new ArgumentNullException(nameof(binding));
            }

            return new WebAccess(binding);
        }

        /// <summary>
        /// Signs in and returns the account. A refused sign-in (wrong password, unknown or locked
        /// login) throws WebServiceException; the account's status and multi-factor state are
        /// returned for the caller to judge. pin is the security code the user typed, if any.
        /// </summary>
        public IInfiniscaleAccount GetAccountInfo(Credentials credentials, IAppInfo appInfo, string pin, CancellationToken token)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (appInfo == null)
            {
                throw new ArgumentNullException(nameof(appInfo));
            }

            var request = new GetAccountInfoRequest
            {
                UserName = credentials.Login,
                Password = credentials.Password,
                AuthenticationToken = credentials.AuthToken,
                ClientInfo = ToClientInfo(appInfo, credentials.Login),
                MfaData = new MfaData
                {
                    // Read once: an installation may hand out a new id on every read.
                    DeviceId = appInfo.InstallationId,
                    Pin = string.IsNullOrEmpty(pin) ? null : pin,
                    DeviceAuthDuration = DeviceAuthDuration.Permanent,
                    AuthApp = AuthApps.Desktop,
                },
            };

            var result = Call(service => service.GetAccountInfo(request), token);
            if (result == null)
            {
                throw new WebServiceCommunicationError();
            }

            if (result.Result != GetAccountInfoResultEnum.Success)
            {
                log.Warn("Account info refused for user=[{0}]: {1}", credentials.Login, result.Result);
                throw new WebServiceException(ToResultCode(result.Result), result.ServerSideErrorMessage);
            }

            if (result.AccountInfo == null)
            {
                throw new WebServiceCommunicationError();
            }

            return new InfiniscaleAccount(credentials.Login, result);
        }

        /// <summary>Creates a trial account with the credentials' login and password.</summary>
        public void SignUp(Credentials credentials, Trial trial, CancellationToken token)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (trial == null)
            {
                throw new ArgumentNullException(nameof(trial));
            }

            var result = Call(service => service.CreateTrialAccount(trial.FirstName, credentials.Login, credentials.Password,
                trial.Email, trial.CustomerTypeCode, trial.IsUltraSafe, null, null, trial.ReferralCode, trial.PhoneNumber), token);
            WebServiceException.ThrowIfFailed(result);
        }

        /// <summary>
        /// Turns the account to UltraSafeMAX with the passphrase. Only the passphrase's hash
        /// (EncKeyHash) goes to the service.
        /// </summary>
        public void SetUltraSafeMax(Credentials credentials, SecureString passphrase, CancellationToken token)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (passphrase == null || passphrase.Length == 0)
            {
                throw new ArgumentNullException(nameof(passphrase));
            }

            var request = new ChangeAccountSecurityTypeRequest
            {
                UserName = credentials.Login,
                Password = credentials.Password,
                AuthenticationToken = credentials.AuthToken,
                SecurityType = AccountSecurityType.UltraSafeMax,
                EncryptionKeyHash = EncKeyHash.Compute(credentials.Login, passphrase.ToInsecureString()),
            };

            var result = Call(service => service.ChangeAccountSecurityType(request), token);
            WebServiceException.ThrowIfFailed(result?.Result);
        }

        /// <summary>
        /// Asks the service to send a security code to the account; returns where it went. A
        /// sign-in token may stand in for the password.
        /// </summary>
        public RequestPinInfo RequestPin(Credentials credentials, CancellationToken token)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            var request = new RequestPinRequest
            {
                UserName = credentials.Login,
                Password = credentials.Password,
                AuthenticationToken = credentials.AuthToken,
            };

            var result = Call(service => service.RequestPin(request), token);
            if (result == null)
            {
                throw new WebServiceCommunicationError();
            }

            // A refusal of the multi-factor service itself (blocked, down) is told as its state.
            if (result.Result != null && !result.Result.Result && result.MfaResult != MfaAuthStateEnum.Unknown)
            {
                throw new MfaAuthException(string.IsNullOrEmpty(result.Result.Message) ? result.MfaResult.Description() : result.Result.Message, result.MfaResult);
            }

            WebServiceException.ThrowIfFailed(result.Result);
            return result.Info ?? throw new WebServiceCommunicationError();
        }

        private TResult Call<TResult>(Func<IClientService, TResult> call, CancellationToken token)
        {
            using (var service = binding.CreateWebService<IClientService>())
            {
                // Cancelling aborts the service, which ends the call in progress and its retries.
                using (token.Register(() => service.Abort()))
                {
                    token.ThrowIfCancellationRequested();
                    return call(service.Channel);
                }
            }
        }

        private static ResultCode ToResultCode(GetAccountInfoResultEnum result)
        {
            ResultCode code;
            return Enum.TryParse(result.ToString(), out code) ? code : ResultCode.UnexpectedError;
        }

        private static ClientInfo ToClientInfo(IAppInfo appInfo, string login)
        {
            return new ClientInfo
            {
                UserName = login,
                ClrVersion = appInfo.ClrVersion,
                EntityID = appInfo.EntityID,
                InstallationDir = appInfo.InstallationDir,
                SystemName = appInfo.ComputerName,
                InstallationId = appInfo.InstallationId,
                OperatingSystem = appInfo.OperatingSystem,
                OsCulture = appInfo.OsCulture,
                OsServicePack = appInfo.OsServicePack,
                OsVersion = appInfo.OsVersion,
                OsWinProductType = appInfo.OsWinProductType,
                OsWinSuiteMask = appInfo.OsWinSuiteMask,
                PowerShellVersion = appInfo.PowerShellVersion,
                ProductBuildForEntityId = appInfo.ProductBuildForEntityId,
                ProductBuildType = appInfo.ProductBuildType,
                ProductName = appInfo.ProductName,
                ProductVersion = appInfo.ProductVersion,
                ApplicationVersion = appInfo.ProductVersion,
                OsBits = appInfo.OsIs64Bits ? OsBits.x64 : OsBits.x32,
                OsType = ToOsType(appInfo.OsPlatform),
            };
        }

        private static OsType ToOsType(OsPlatform platform)
        {
            switch (platform)
            {
                case OsPlatform.Windows:
                    return OsType.Windows;
                case OsPlatform.OSX:
                    return OsType.Mac;
                case OsPlatform.Linux:
                    return OsType.Unix;
                default:
                    return OsType.Undefined;
            }
        }
    }
}
