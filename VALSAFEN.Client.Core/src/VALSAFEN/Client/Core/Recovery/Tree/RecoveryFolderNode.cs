/*
 * A folder or computer node: its children are the Node's own Children list, read by index, and
 * InfoLoaded is set by whoever fills that list.
 */
using VALSAFEN.Client.Core.Domain.FileTree;

namespace VALSAFEN.Client.Core.Recovery.Tree
{
    /// <summary>A computer (a node with no parent) or a folder.</summary>
    public class RecoveryFolderNode : Node, IRecoveryNode
    {
        public RecoveryFolderNode(string name, Node parent) : base(name, parent)
        {
        }

        public string RecoveryName => Name;

        public bool IsContainer => true;

        public bool InfoLoaded { get; set; }

        public int NodesCount => Children.Count;

        public IRecoveryNode GetRecoveryNodeChild(int index)
        {
            // An index out of range, or a child that is not a recovery node, gives null.
            return index >= 0 && index < Children.Count ? Children[index] as IRecoveryNode : null;
        }
    }
}
