using VALSAFEN.Client.Core.Web;

namespace DorbeVex.Client.Policies.FileFolderPolicy
{
    /// <summary>What the clean-up (retention) policy needs of the signed-in user's session.</summary>
    public interface IRetentionPolicySession
    {
        /// <summary>This computer's backup on the service.</summary>
        IBackupServer BackupServer { get; }

        IInfiniscaleAccount AccountInfo { get; }

        /// <summary>The user has "remove deleted files" (clean-up) on.</summary>
        bool RemoveDeletedFilesEnabled { get; }

        /// <summary>Days a file must have been gone from disk before it is removed from the backup.</summary>
        int RemoveDeletedFilesAfterDays { get; }
    }
}
