/*
 * Implements IRecoveryNodeFactory by creating the Mac file and folder node types under the given
 * parent.
 */
namespace DorbeVex.ValleLin.Mac
{
	using VALSAFEN.Client.Core.Domain.FileTree;
	using VALSAFEN.Client.Core.Recovery.Tree;

	public class MacRecoveryNodeFactory : IRecoveryNodeFactory
	{
		public RecoveryFileNode NewFileNode(string name, Node parent)
		{
			return new MacRecoveryFileNode(name, parent);
		}

		public RecoveryFolderNode NewFolderNode(string name, Node parent)
		{
			return new MacRecoveryFolderNode(name, parent);
		}
	}
}
