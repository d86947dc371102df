/*
 * Wraps the account record from a successful sign-in answer and exposes it as IInfiniscaleAccount,
 * reading most values straight from that stored record on each access. Only the login and the
 * multi-factor state are fixed when the object is built. Sizes are turned from megabytes into
 * bytes, and the service's security type is mapped onto the client's.
 */
using System;
using VALSAFEN.Client.Core.Domain;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;

namespace VALSAFEN.Client.Core.Web.Impl
{
    /// <summary>The account as the service's sign-in answer describes it.</summary>
    public class InfiniscaleAccount : IInfiniscaleAccount
    {
        private const long BytesInMB = 1024L * 1024L;

        private readonly AccountInfo info;

        public InfiniscaleAccount(string login, GetAccountInfoResult result)
        {
            // Both checks run before anything is stored, so every built account has a record
            // behind each property.
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            if (result.AccountInfo == null)
            {
                throw new ArgumentException("The answer holds no account.", nameof(result));
            }

            info = result.AccountInfo;
            // The name the user signed in with, which the local folders and settings are kept
            // under; the service's spelling only when none was given.
            Login = string.IsNullOrEmpty(login) ? info.UserName : login;
            MfaState = result.MfaResult;
        }

        public string Login { get; }

        public UserAccountStatus AccountStatus => info.AccountStatus;

        public MfaAuthStateEnum MfaState { get; }

        public string AuthToken => info.AuthenticationToken;

        public SecurityType SecurityType
        {
            get
            {
                // Any security type other than the two UltraSafe kinds, including values this
                // switch does not name, is reported as Regular.
                switch (info.AccountSecurityType)
                {
                    case AccountSecurityType.UltraSafe:
                        return SecurityType.UltraSafe;
                    case AccountSecurityType.UltraSafeMax:
                        return SecurityType.UltraSafeMAX;
                    default:
                        return SecurityType.Regular;
                }
            }
        }

        public string BackupServerName => info.BackupServerName;

        public string UploadServerName => info.UploadServerName;

        public bool IsTrial => info.AccountType == UserAccountType.Trial;

        public DateTime PlanEndDate => info.PlanEndDate;

        public long UsedSpace => info.UsedSpace;

        /// <summary>
        /// Example: an AccountSizeInMB of 500 gives 500 × 1,048,576 = 524,288,000 bytes. The
        /// product is computed in long because the constant is long.
        /// </summary>
        public long AccountSize => info.AccountSizeInMB * BytesInMB;

        /// <summary>
        /// With a ratio of 1.1 and a 524,288,000-byte plan, the limit is 576,716,800 bytes; the
        /// cast drops any fraction. Without a ratio, the limit is the plan size itself.
        /// </summary>
        public long AccountLimit => info.AccountOverQuotaRatio.HasValue
            ? (long)(AccountSize * info.AccountOverQuotaRatio.Value)
            : AccountSize;

        public double? AccountOverQuotaRatio => info.AccountOverQuotaRatio;

        public bool AllowUploadOverAccountSize => info.AllowUploadOverAccountSize;

        public int? ClientThreadsCount => info.ClientThreadsCount;

        public bool DeleteBackupDataEnabled => info.DeleteBackupDataEnabled;

        public override string ToString()
        {
            // Only the login is shown, so logging an account prints neither its token nor its
            // server names.
            return string.Format("Account=[{0}]", Login);
        }
    }
}
