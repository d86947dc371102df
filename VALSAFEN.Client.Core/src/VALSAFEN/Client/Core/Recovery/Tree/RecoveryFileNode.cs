using VALSAFEN.Client.Core.Domain.FileTree;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;

namespace VALSAFEN.Client.Core.Recovery.Tree
{
    /// <summary>A backed-up file; its versions (newest first, Size in KB) once read.</summary>
    public class RecoveryFileNode : Node, IRecoveryNode
    {
        public RecoveryFileNode(string name, Node parent) : base(name, parent)
        {
        }

        /// <summary>The service's id of the file.</summary>
        public long FileID { get; set; }

        public FileVersion[] FileVersions { get; set; }

        public string RecoveryName => Name;

        public bool IsContainer => false;

        public bool InfoLoaded => FileVersions != null;

        public int NodesCount => 0;

        public IRecoveryNode GetRecoveryNodeChild(int index) => null;
    }
}
