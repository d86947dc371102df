using VALSAFEN.Client.Core.Web;

namespace DorbeVex.Client.Policies.FileFolderPolicy
{
    /// <summary>What the clean-up policy needs of the signed-in user's session.</summary>
    public interface IRetentionPolicySession
    {
        IBackupServer BackupServer { get; }
        IInfiniscaleAccount AccountInfo { get; }
        bool RemoveDeletedFilesEnabled { get; }
        int RemoveDeletedFilesAfterDays { get; }
    }
}
