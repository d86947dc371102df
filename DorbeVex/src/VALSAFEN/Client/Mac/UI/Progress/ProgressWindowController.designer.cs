using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac.UI.Progress
{
	partial class ProgressWindowController
	{
		[Outlet]
		NSToolbarItem cancelToolbarItem { get; set; }

		[Outlet]
		NSTableView detailsTableView { get; set; }

		[Outlet]
		NSToolbarItem removeToolbarItem { get; set; }

		[Outlet]
		NSTableView tasksTableView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (cancelToolbarItem != null) {
				cancelToolbarItem.Dispose ();
				cancelToolbarItem = null;
			}

			if (detailsTableView != null) {
				detailsTableView.Dispose ();
				detailsTableView = null;
			}

			if (removeToolbarItem != null) {
				removeToolbarItem.Dispose ();
				removeToolbarItem = null;
			}

			if (tasksTableView != null) {
				tasksTableView.Dispose ();
				tasksTableView = null;
			}
		}
	}
}
