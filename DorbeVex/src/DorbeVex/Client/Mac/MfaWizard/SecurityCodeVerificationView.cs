using AppKit;
using Foundation;
using System;
using System.CodeDom.Compiler;

namespace DorbeVex.Client.Mac.MfaWizard
{
    /// <summary>
    /// The name passed to Register must match the custom class set in the interface file.
    /// </summary>
    [Register("SecurityCodeVerificationView")]
    public class SecurityCodeVerificationView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public SecurityCodeVerificationView(IntPtr handle) : base(handle)
        {
            // Both creation paths share one initialization step.
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public SecurityCodeVerificationView(NSCoder coder) : base(coder)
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
