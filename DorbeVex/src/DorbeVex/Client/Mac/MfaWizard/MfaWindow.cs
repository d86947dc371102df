using System;
using System.CodeDom.Compiler;
using Foundation;
using AppKit;

namespace DorbeVex.Client.Mac.MfaWizard
{
    /// <summary>
    /// The registered name must match the class name used in the XIB, or the window loads as a
    /// plain NSWindow.
    /// </summary>
    [Register("MfaWindow")]
    public class MfaWindow : NSWindow
    {
        #region Constructors

        // Called when created from unmanaged code
        public MfaWindow(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public MfaWindow(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }

        #endregion
    }
}
