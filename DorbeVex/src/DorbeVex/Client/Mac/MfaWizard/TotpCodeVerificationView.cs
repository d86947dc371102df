using System;
using System.CodeDom.Compiler;
using Foundation;
using AppKit;

namespace DorbeVex.Client.Mac.MfaWizard
{
    /// <summary>
    /// The registered name must match the interface file for this view to be created as this type.
    /// </summary>
    [Register("TotpCodeVerificationView")]
    public class TotpCodeVerificationView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public TotpCodeVerificationView(IntPtr handle) : base(handle)
        {
            // Both constructors funnel into the same setup.
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public TotpCodeVerificationView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }

        #endregion

        void ReleaseDesignerOutlets()
        {
        }
    }
}
