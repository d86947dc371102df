/*
 * View class for the security-code sending step. It is exported to the Objective-C runtime so a
 * XIB can instantiate it. Both constructors run the same initialization, which is currently empty.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using DorbeVex.Client.Mac;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;

namespace DorbeVex.Client.Mac.MfaWizard
{
    /// <summary>
    /// The registered name must match the class name used in the XIB, or the nib cannot create this
    /// view.
    /// </summary>
    [Register("SendSecurityCodeView")]
    public class SendSecurityCodeView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public SendSecurityCodeView(IntPtr handle)
            : base(handle)
        {
            Initialize();
        }
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public SendSecurityCodeView(NSCoder coder)
            : base(coder)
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
