/*
 * Shows one recovered file: its icon, its name, its full path as the tooltip, and a popup of its
 * backup versions. The node arrives through RepresentedObject, wrapped in a NodeNSObjectWrapper.
 * The version choice is read from and written to the recovery tree's FileIDFileVersionID map,
 * keyed by file ID. UpdateUI runs after the view loads and after each non-null RepresentedObject
 * assignment.
 */
namespace DorbeVex.ValleLin.Mac
{
	using System;
	using Foundation;
	using AppKit;
	using CoreGraphics;
	using VALSAFEN.Client.Core.Recovery.Tree;
	using DorbeVex.Client.Mac.Misc;
	using VALSAFEN.SharedEverywhere;
	using VALSAFEN.Client.Core;
	using VALSAFEN.Client.Core.Domain.FileTree;

	[Register("RecoveryItemDetailsViewController")]
	public class RecoveryItemDetailsViewController : NSLocalizableViewController
	{
		/// <summary>
		/// This is null unless the RecoveryTree constructor was used. Then version choices are not
		/// stored, and the popup starts at the first version.
		/// </summary>
		private readonly RecoveryTree recoveryTree;

		public RecoveryItemDetailsViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public RecoveryItemDetailsViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public RecoveryItemDetailsViewController() : base("RecoveryItemDetailsView", NSBundle.MainBundle)
		{
			Initialize();
		}

		public RecoveryItemDetailsViewController(RecoveryTree tree) : this()
		{
			recoveryTree = tree;
			Initialize();
		}

		void Initialize()
		{
			
		}

		public new RecoveryItemDetailsView View
		{
			get { return (RecoveryItemDetailsView)base.View; }
		}

		public override void LoadView()
		{
			base.LoadView();
			UpdateUI();
		}

		public override NSObject RepresentedObject
		{
			get
			{
				return base.RepresentedObject;
			}

			set
			{
				// Assigning null is ignored, so the view keeps showing the previous node.
				if(value == null)
				{
					return;
				}

				base.RepresentedObject = value;
				UpdateUI();
			}
		}

		public MacRecoveryFileNode RecoveryFileNode
		{
			get
			{
				// RepresentedObject must be a NodeNSObjectWrapper around a MacRecoveryFileNode;
				// any other type makes these casts throw.
				var wrapper = (NodeNSObjectWrapper)RepresentedObject;
				if(wrapper == null)
				{
					return null;
				}

				return (MacRecoveryFileNode)wrapper.Node;
			}
		}

		public void UpdateUI()
		{
			// With no node yet (the view loads before one is assigned) the view is left empty.
			View.ToolTip = RecoveryFileNode == null ? null : RecoveryFileNode.FullPath;

			if(fileIconView != null)
			{
				fileIconView.Image = RecoveryFileNode == null ? null : RecoveryFileNode.Icon;
			}

			if(filenameLabel != null)
			{
				filenameLabel.StringValue = RecoveryFileNode == null ? "" : RecoveryFileNode.RecoveryName;
			}

			if(versionsPopup != null)
			{
				// The popup is cleared first, so a node without versions leaves it empty rather
				// than showing stale items.
				versionsPopup.RemoveAllItems();
				if (RecoveryFileNode != null && RecoveryFileNode.FileVersions != null && RecoveryFileNode.FileVersions.Length != 0)
				{
					long recoveryVersionID;
					// Without a tree or a stored choice for this file, the first version is
					// preselected.
					if (recoveryTree == null || !recoveryTree.FileIDFileVersionID.TryGetValue(RecoveryFileNode.FileID, out recoveryVersionID))
					{
						recoveryVersionID = RecoveryFileNode.FileVersions[0].FileVersionID;
					}

					var menu = new NSMenu();
					var selectedIndex = 0;

					for (int i = 0; i < RecoveryFileNode.FileVersions.Length; ++i)
					{
						var size = RecoveryFileNode.FileVersions[i].Size;
						// Size is multiplied by 1024 before formatting, so 3 becomes 3072. A size
						// of 0 or less shows "< 1KB".
						var sizeStr = size > 0 ? (size * 1024).ToSizeString() : "< 1KB";
						var item = new NSMenuItem(string.Format("{0}, {1}", RecoveryFileNode.FileVersions[i].BackupDate, sizeStr));
						
						menu.AddItem(item);

						// If no version matches, the selection stays at 0. If several match, the
						// last match wins.
						if(RecoveryFileNode.FileVersions[i].FileVersionID == recoveryVersionID)
						{
							selectedIndex = i;
						}
					}

					versionsPopup.Menu = menu;
					versionsPopup.SelectItem(selectedIndex);
				}
			}
		}

		[Outlet]
		private NSImageView fileIconView { get; set; }
		
		[Outlet]
		private NSTextField filenameLabel { get; set; }
		
		[Outlet]
		private NSPopUpButton versionsPopup { get; set; }
		
		[Action("versionsPopupAction:")]
		void versionsPopupAction (NSObject sender)
		{
			// This is -1 when nothing is selected.
			var index = versionsPopup.IndexOfSelectedItem;
			if(index < 0)
			{
				return;
			}

			if(RecoveryFileNode == null || RecoveryFileNode.FileVersions == null || index >= RecoveryFileNode.FileVersions.Length)
			{
				return;
			}

			if(recoveryTree != null)
			{
				// The choice is stored in the same map UpdateUI reads, so it is preselected again
				// the next time this file is shown.
				recoveryTree.FileIDFileVersionID[RecoveryFileNode.FileID] = RecoveryFileNode.FileVersions[index].FileVersionID;
			}
		}

		/// <summary>
		/// Nulling each outlet after disposing it makes the null checks in UpdateUI skip the
		/// released views.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (fileIconView != null) {
				fileIconView.Dispose ();
				fileIconView = null;
			}
			if (filenameLabel != null) {
				filenameLabel.Dispose ();
				filenameLabel = null;
			}
			if (versionsPopup != null) {
				versionsPopup.Dispose ();
				versionsPopup = null;
			}
		}
	}
}
