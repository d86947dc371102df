/*
 * Recovery-tree folder node for the Mac views, adding an icon and a settable NSObject wrapper.
 */
namespace DorbeVex.ValleLin.Mac
{
	using AppKit;
	using VALSAFEN.Client.Core.Domain.FileTree;
	using VALSAFEN.Client.Core.Recovery.Tree;

	public class MacRecoveryFolderNode : RecoveryFolderNode, IMacRecoveryNode
	{
		public MacRecoveryFolderNode(string name, Node parent) : base(name, parent)
		{
		}

		// A node with no parent is a computer.
		public NSImage Icon => Parent == null ? ImageUtility.GetIconForComputer() : ImageUtility.GetIconForFolder();

		/// <summary>
		/// Starts null; nothing in this class sets it.
		/// </summary>
		public NodeNSObjectWrapper Wrapper { get; set; }
	}
}
