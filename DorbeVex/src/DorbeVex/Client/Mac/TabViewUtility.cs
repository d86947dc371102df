/*
 * Wraps a view in a new tab item, with an empty label by default.
 */
using AppKit;

namespace DorbeVex.Client.Mac
{
	public static class TabViewUtility
	{
		public static NSTabViewItem CreateTabViewItem (NSView view, string tabLabel = "")
		{
			return new NSTabViewItem {
				View = view,
				Label = tabLabel,
			};
		}
	}
}
