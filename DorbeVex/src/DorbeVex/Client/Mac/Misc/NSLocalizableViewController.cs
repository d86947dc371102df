/*
 * View controller base class that localizes its view tree when it is loaded from a nib. Each
 * constructor only forwards to NSViewController, and the Export attributes expose the matching
 * Objective-C initializers.
 */
using System;
using AppKit;
using Foundation;

namespace DorbeVex.Client.Mac.Misc
{
    public class NSLocalizableViewController : NSViewController
    {
		#region Constructors

		// Called when created from unmanaged code
		[Export ("initWithNibName:bundle:")]
		public NSLocalizableViewController (string nibNameOrNull, NSBundle nibBundleOrNull) : base (nibNameOrNull, nibBundleOrNull)
		{
		}

		public NSLocalizableViewController (IntPtr handle) : base (handle)
		{
		}

		public NSLocalizableViewController (NSObjectFlag t) : base (t)
		{
		}

		[Export ("initWithCoder:")]
		public NSLocalizableViewController (NSCoder coder) : base (coder)
		{
		}

        [Export("init")]
        public NSLocalizableViewController() { }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // Runs after base.AwakeFromNib, when outlets are connected, so the whole loaded view
            // tree is localized.
            I18N.LocalizeNSView(this.View);
        }
	}
}
