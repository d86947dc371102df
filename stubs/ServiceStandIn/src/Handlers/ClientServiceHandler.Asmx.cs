// Stand-in for the online backup service: the operations of its client service that the program calls over
// ASMX (ClientServiceReference.ClientService): sign-in (account info). The encryption key
// check (VerifyEncryptionKey) is served by Backup/KeyCheckHandler.
using System;
using ServiceStandIn.Accounts;
using Asmx = VALSAFEN.SoapReferences.ClientServiceReference;

namespace ServiceStandIn.Handlers
{
    public sealed partial class ClientServiceHandler
    {
        public Asmx.GetAccountInfoResult GetAccountInfo(Asmx.GetAccountInfoRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.UserName))
                return new Asmx.GetAccountInfoResult { Result = Asmx.GetAccountInfoResultEnum.InvalidInputParameters, ServerSideErrorMessage = "The user name is required." };

            var mfa = request.MfaData;
            var deviceId = mfa == null || mfa.DeviceId == Guid.Empty ? string.Empty : mfa.DeviceId.ToString();
            var signIn = _accounts.SignIn(request.UserName, request.Password, request.AuthenticationToken, mfa?.Pin, deviceId);
            if (signIn.State == SignInState.WrongCredentials)
                return new Asmx.GetAccountInfoResult { Result = Asmx.GetAccountInfoResultEnum.InvalidUserNameOrPassword, ServerSideErrorMessage = WrongCredentialsMessage };

            var account = signIn.Account;
            var mfaState = ToMfaState(signIn.State, account.Mfa);
            return new Asmx.GetAccountInfoResult
            {
                Result = Asmx.GetAccountInfoResultEnum.Success,
                AccountInfo = ToAccountInfo(account),
                MfaResult = mfaState,
                NeedPin = mfaState == Asmx.MfaAuthStateEnum.NeedPin || mfaState == Asmx.MfaAuthStateEnum.NeedTotpPin || mfaState == Asmx.MfaAuthStateEnum.NeedValidPin,
                IsEasyBackupAvailable = false,
                EasybackupState = Asmx.EasyBackupState.Disabled,
                EnabledFeatures = new Asmx.EnabledFeaturesContract(),
            };
        }

        /// <summary>The service's MFA state for the sign-in: a code is wanted, was wrong, or the device may go on.</summary>
        private static Asmx.MfaAuthStateEnum ToMfaState(SignInState state, MfaMode mode)
        {
            switch (state)
            {
                case SignInState.NeedPin:
                case SignInState.PinExpired:
                    return Asmx.MfaAuthStateEnum.NeedPin;
                case SignInState.NeedTotp:
                    return Asmx.MfaAuthStateEnum.NeedTotpPin;
                case SignInState.WrongPin:
                case SignInState.WrongTotp:
                    return Asmx.MfaAuthStateEnum.NeedValidPin;
                default:
                    return mode == MfaMode.None ? Asmx.MfaAuthStateEnum.Disabled : Asmx.MfaAuthStateEnum.Ok;
            }
        }

        private Asmx.AccountInfoContract ToAccountInfo(StandInAccount account)
        {
            var now = DateTime.Now;
            return new Asmx.AccountInfoContract
            {
                UserName = account.Login,
                FirstName = account.FirstName,
                Email = account.Email,
                EntityID = account.EntityId,
                CustomerTypeCode = account.CustomerTypeCode,
                AccountStatus = ToEnum<Asmx.UserAccountStatus>(account.StatusAt(now)),
                AccountType = account.IsTrial ? Asmx.UserAccountType.Trial : Asmx.UserAccountType.Commercial,
                TrialType = Asmx.TrialType.TimeLimited,
                TrialDays = account.TrialDays,
                SignupDate = account.SignupDate,
                PlanStartDate = account.PlanStartDate,
                PlanEndDate = account.PlanEndDate,
                AccountSizeInMB = account.AccountSizeMB,
                // Its members start at 1: the default 0 would not serialize.
                PaymentFrequency = Asmx.PaymentFrequency.Monthly,
                PaymentStartDate = account.PlanStartDate,
                AccountSizeText = account.AccountSizeMB >= 1024 ? (account.AccountSizeMB / 1024.0).ToString("0.#") + " GB" : account.AccountSizeMB + " MB",
                UsedSpace = _data.UsedBytes(account.Login),
                BackupServerName = _serverName,
                UploadServerName = _serverName,
                AuthenticationToken = account.AuthToken,
                AuthenticationTokenValidForTicks = Math.Max(0, (account.AuthTokenExpiresUtc - DateTime.UtcNow).Ticks),
                AllowUploadOverAccountSize = account.AllowUploadOverAccountSize,
                AccountOverQuotaRatio = account.AccountOverQuotaRatio,
                ClientThreadsCount = account.ClientThreadsCount,
                DeleteBackupDataEnabled = account.DeleteBackupDataEnabled,
                AccountSecurityType = ToEnum<Asmx.AccountSecurityType>(account.SecurityType),
                PhoneNumber = account.PhoneNumber,
                IsMfaRequired = account.Mfa != MfaMode.None,
                MfaPinTransport = account.PinTransport == "Sms" ? Asmx.PinTransport.Sms : Asmx.PinTransport.Email,
            };
        }
    }
}
