// Stand-in for the online backup service: the account operations of its client service. Each public method
// has the signature of the operation it serves (on the ASMX proxy ClientServiceReference.ClientService or on
// the WCF contract IClientService); the dispatchers find it by that signature.
using System;
using ServiceStandIn.Accounts;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Contracts.Shared;

namespace ServiceStandIn.Handlers
{
    public sealed partial class ClientServiceHandler
    {
        private readonly AccountService _accounts;
        private readonly DataFolder _data;
        private readonly string _serverName;

        /// <param name="serverName">What the service names as the account's backup and upload server: the stand-in itself.</param>
        public ClientServiceHandler(AccountService accounts, DataFolder data, string serverName)
        {
            _accounts = accounts;
            _data = data;
            _serverName = serverName;
        }

        // WCF (IClientService)

        public MethodResult CreateTrialAccount(string firstName, string userName, string password, string email, string customerTypeCode, bool isUltraSafe, string secretQuestion, string answer, string referralCode, string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password))
                return Failed(ResultCode.InvalidInputParameters, "The user name and password are required.");
            if (!_accounts.SignUp(firstName, userName.Trim(), password, email, phoneNumber, customerTypeCode, referralCode, isUltraSafe))
                return Failed(ResultCode.UserNameAlreadyTaken, "An account with this e-mail address already exists.");
            return Succeeded();
        }

        public ChangeAccountSecurityTypeResult ChangeAccountSecurityType(ChangeAccountSecurityTypeRequest request)
        {
            if (request == null || request.SecurityType == AccountSecurityType.Undefined
                || (request.SecurityType == AccountSecurityType.UltraSafeMax && string.IsNullOrEmpty(request.EncryptionKeyHash)))
                return new ChangeAccountSecurityTypeResult { Result = Failed(ResultCode.InvalidInputParameters, "The security type or the passphrase is missing.") };
            var done = _accounts.SetSecurityType(request.UserName, request.Password, request.AuthenticationToken,
                request.SecurityType.ToString(), request.SecurityType == AccountSecurityType.UltraSafeMax ? request.EncryptionKeyHash : null);
            return new ChangeAccountSecurityTypeResult
            {
                Result = done ? Succeeded() : Failed(ResultCode.InvalidUserNameOrPassword, WrongCredentialsMessage)
            };
        }

        // The installation the program reports at each login: one line a call in the account's activations.txt.
        public VALSAFEN.Contracts.Infiniscale.ProductActivation.AddProductActivationResult AddProductActivation(VALSAFEN.Contracts.Infiniscale.ProductActivation.AddProductActivationRequest request)
        {
            var folder = _data.AccountFolder(request.UserName);
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.AppendAllText(System.IO.Path.Combine(folder, "activations.txt"), string.Join("\t", DateTime.UtcNow.ToString("o"), request.InstallationId,
                request.SystemName, request.OsType, request.OsEdition, request.OsVersion, request.OsBits, request.ProductName, request.ProductVersion) + "\n");
            return new VALSAFEN.Contracts.Infiniscale.ProductActivation.AddProductActivationResult();
        }

        public RequestPinResult RequestPin(RequestPinRequest request)
        {
            var account = _accounts.RequestPin(request?.UserName, request?.Password, request?.AuthenticationToken);
            if (account == null)
                return new RequestPinResult { Result = Failed(ResultCode.InvalidUserNameOrPassword, WrongCredentialsMessage) };
            switch (account.Mfa)
            {
                case MfaMode.None:
                    return new RequestPinResult { Result = Failed(ResultCode.UnexpectedError, null), MfaResult = MfaAuthStateEnum.Disabled };
                case MfaMode.Totp:
                    return new RequestPinResult { Result = Failed(ResultCode.UnexpectedError, null), MfaResult = MfaAuthStateEnum.NeedTotpPin };
                default:
                    return new RequestPinResult
                    {
                        Result = Succeeded(),
                        MfaResult = MfaAuthStateEnum.NeedPin,
                        Info = new RequestPinInfo
                        {
                            PinTransport = account.PinTransport == "Sms" ? PinTransport.Sms : PinTransport.Email,
                            MaskedPinDestination = account.MaskedPinDestination
                        }
                    };
            }
        }

        // Helpers

        private const string WrongCredentialsMessage = "The user name or password is incorrect.";

        private static MethodResult Succeeded() => new MethodResult { Result = true, Code = ResultCode.Success };

        private static MethodResult Failed(ResultCode code, string message) => new MethodResult { Result = false, Code = code, Message = message };

        private static T ToEnum<T>(string name) where T : struct => (T)Enum.Parse(typeof(T), name, true);
    }
}
