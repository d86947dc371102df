/*
 * Recovery-tree file node for the Mac views, adding an icon and a settable NSObject wrapper.
 */
namespace DorbeVex.ValleLin.Mac
{
	using AppKit;
	using VALSAFEN.Client.Core.Domain.FileTree;
	using VALSAFEN.Client.Core.Recovery.Tree;

	public class MacRecoveryFileNode : RecoveryFileNode, IMacRecoveryNode
	{
		public MacRecoveryFileNode(string name, Node parent) : base(name, parent)
		{
		}

		/// <summary>
		/// Built anew on each read, from the name only.
		/// </summary>
		public NSImage Icon => ImageUtility.GetIconImageForFile(Name);

		public NodeNSObjectWrapper Wrapper { get; set; }
	}
}
