/*
 * An AppKit view registered with the Objective-C runtime; both of its constructors run one shared
 * setup method.
 */
using AppKit;
using Foundation;
using System;
using System.CodeDom.Compiler;

namespace DorbeVex.Client.Mac
{
	[Register ("FileSelectionView")]
	public class FileSelectionView : NSView
	{
		public FileSelectionView (IntPtr handle) : base (handle)
		{
			this.Initialize ();
		}
		/// <summary>
		/// Exporting this selector lets the view be created when a nib or storyboard is unarchived.
		/// </summary>
		[Export("initWithCoder:")]
		public FileSelectionView (NSCoder coder) : base (coder)
		{
			this.Initialize ();
		}

	    void Initialize()
		{
		}

		void ReleaseDesignerOutlets()
		{
		}
	}
}
