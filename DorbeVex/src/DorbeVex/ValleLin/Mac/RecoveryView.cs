/*
 * AppKit view registered with the Objective-C runtime under a fixed name; both the native-handle
 * and coder constructors run one shared, empty setup method.
 */
using System;
using AppKit;
using Foundation;

namespace DorbeVex.ValleLin.Mac
{
	[Register ("RecoveryView")]
	public class RecoveryView : NSView
	{
		public RecoveryView (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public RecoveryView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
