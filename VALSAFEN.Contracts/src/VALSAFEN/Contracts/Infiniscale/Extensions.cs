using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;

namespace VALSAFEN.Contracts.Infiniscale
{
    public static class Extensions
    {
        /// <summary>
        /// True when the multi-factor check lets the sign-in go on: it passed, the account has no
        /// such check, or the service lets a backup through although it wants a code. Unknown is
        /// not a success: the service has not said.
        /// </summary>
        public static bool IsSuccess(this MfaAuthStateEnum state)
        {
            switch (state)
            {
                case MfaAuthStateEnum.Ok:
                case MfaAuthStateEnum.Disabled:
                case MfaAuthStateEnum.NeedPinButOkForBaAuthInPD:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A sentence for the user about the state.</summary>
        public static string Description(this MfaAuthStateEnum state)
        {
            switch (state)
            {
                case MfaAuthStateEnum.Ok:
                    return "The device is authorised.";
                case MfaAuthStateEnum.Disabled:
                    return "Multi-factor authentication is not enabled for this account.";
                case MfaAuthStateEnum.NeedPin:
                    return "This device is not authorised. A security code is needed to sign in.";
                case MfaAuthStateEnum.NeedValidPin:
                    return "The security code is not valid.";
                case MfaAuthStateEnum.MfaSrvIsDown:
                    return "The authentication service is not available. Please try again later.";
                case MfaAuthStateEnum.NeedDeviceId:
                    return "The device could not be identified.";
                case MfaAuthStateEnum.ExecutorTokenIsInvalid:
                case MfaAuthStateEnum.EffectiveTokenIsInvalid:
                    return "The authentication token is not valid. Please sign in again.";
                case MfaAuthStateEnum.MfaInfoIsNotFound:
                    return "The multi-factor settings of this account were not found.";
                case MfaAuthStateEnum.NeedPinButOkForBaAuthInPD:
                    return "A security code is needed to sign in.";
                case MfaAuthStateEnum.NeedTotpPin:
                    return "A code from your authenticator app is needed to sign in.";
                case MfaAuthStateEnum.Blocked:
                    return "Sign-in from this device is blocked.";
                case MfaAuthStateEnum.UnexpectedError:
                    return "Multi-factor authentication failed with an unexpected error.";
                default:
                    return "The state of multi-factor authentication is unknown.";
            }
        }

        /// <summary>Only an active account may sign in and back up.</summary>
        public static bool IsActive(this UserAccountStatus status)
        {
            return status == UserAccountStatus.Active || status == UserAccountStatus.Normal;
        }
    }
}
