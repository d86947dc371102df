/*
 * Adds an AppKit icon and a settable object wrapper to a recovery tree node.
 */
using AppKit;
using VALSAFEN.Client.Core.Recovery.Tree;

namespace DorbeVex.ValleLin.Mac
{
	public interface IMacRecoveryNode : IRecoveryNode
	{
		NSImage Icon { get; }
		NodeNSObjectWrapper Wrapper { get; set; }
	}
}
