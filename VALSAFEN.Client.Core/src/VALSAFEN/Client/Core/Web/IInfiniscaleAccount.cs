using System;
using VALSAFEN.Client.Core.Domain;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;

namespace VALSAFEN.Client.Core.Web
{
    /// <summary>The signed-in account: its state, plan, quota (in bytes) and servers.</summary>
    public interface IInfiniscaleAccount
    {
        string Login { get; }

        UserAccountStatus AccountStatus { get; }

        MfaAuthStateEnum MfaState { get; }

        string AuthToken { get; }

        SecurityType SecurityType { get; }

        string BackupServerName { get; }

        string UploadServerName { get; }

        bool IsTrial { get; }

        DateTime PlanEndDate { get; }

        /// <summary>Bytes the account's backed-up data takes.</summary>
        long UsedSpace { get; }

        /// <summary>Bytes of the plan.</summary>
        long AccountSize { get; }

        /// <summary>Bytes the account may take before uploads stop: the plan times the over-quota ratio.</summary>
        long AccountLimit { get; }

        double? AccountOverQuotaRatio { get; }

        bool AllowUploadOverAccountSize { get; }

        int? ClientThreadsCount { get; }

        bool DeleteBackupDataEnabled { get; }
    }
}
