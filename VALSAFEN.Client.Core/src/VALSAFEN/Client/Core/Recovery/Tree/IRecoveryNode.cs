namespace VALSAFEN.Client.Core.Recovery.Tree
{
    /// <summary>A computer, folder or file of the backed-up data as the recovery browser shows it.</summary>
    public interface IRecoveryNode
    {
        string RecoveryName { get; }

        bool IsContainer { get; }

        /// <summary>Children (of a folder) or versions (of a file) have been read from the service.</summary>
        bool InfoLoaded { get; }

        int NodesCount { get; }

        IRecoveryNode GetRecoveryNodeChild(int index);
    }
}
