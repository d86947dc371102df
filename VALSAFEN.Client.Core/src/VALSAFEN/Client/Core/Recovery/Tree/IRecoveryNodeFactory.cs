using VALSAFEN.Client.Core.Domain.FileTree;

namespace VALSAFEN.Client.Core.Recovery.Tree
{
    /// <summary>Makes the nodes of the tree, so that each platform can add what its views need.</summary>
    public interface IRecoveryNodeFactory
    {
        RecoveryFileNode NewFileNode(string name, Node parent);

        RecoveryFolderNode NewFolderNode(string name, Node parent);
    }
}
