namespace DorbeVex.ValleLin.Mac
{
	using Foundation;
	using VALSAFEN.Client.Core.Recovery.Tree;

	public class NodeNSObjectWrapper : NSObject
	{
		public NodeNSObjectWrapper(IMacRecoveryNode node)
		{
			Node = node;	
		}

		public NodeNSObjectWrapper()
		{
		}

		public NodeNSObjectWrapper(NSObjectFlag flag) : base(flag)
		{
		}

		public NodeNSObjectWrapper(System.IntPtr ptr) : base(ptr)
		{
		}

		public NodeNSObjectWrapper(System.IntPtr ptr, bool alloced) : base(ptr, alloced)
		{
		}

		public IMacRecoveryNode Node
		{
			get;
			set;
		}

		// Should be overrided, because some standard means (such as NSOutlineView reloadDataForRowIndexes)
		// rely on it. It's wise that it also perform full equality check: we want it to return the same
		// identity even for different NodeNSObjectWrapper objects if Wrapped node matches. This is also important.
		public override bool Equals(object obj)
		{
			var wrapper = obj as NodeNSObjectWrapper;
			// Equality is node identity, so two wrappers around the same node compare equal.
			return wrapper != null && wrapper.Node == Node;
		}

		public override int GetHashCode()
		{
			// The hash uses only the name, which is consistent with Equals because equal nodes
			// share a name. It throws if Node is null.
			return Node.RecoveryName.GetHashCode();
		}

	}
}
