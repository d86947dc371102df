using System.Linq;
using Foundation;

namespace VALSAFEN.Client.Mac.UI.Utilities
{
	/// <summary>
	/// Managed arrays as the object arrays that AppKit controls take.
	/// </summary>
	public static class ArrayConvertor
	{
		/// <summary>Each string as an NSString, in order; null gives an empty array.</summary>
		public static NSObject[] AsNSObjectsArray (string[] values)
		{
			return (values ?? new string[0]).Select (v => (NSObject)new NSString (v)).ToArray ();
		}
	}
}
