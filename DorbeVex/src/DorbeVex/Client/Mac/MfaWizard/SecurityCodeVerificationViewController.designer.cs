using System;
using Foundation;
using AppKit;
using System.CodeDom.Compiler;

namespace DorbeVex.Client.Mac.MfaWizard
{
	partial class SecurityCodeVerificationViewController
	{
		[Outlet]
		AppKit.NSButton btnLogin { get; set; }

		[Outlet]
		AppKit.NSTextField Message { get; set; }

		[Outlet]
		AppKit.NSTextField Pin { get; set; }

		[Action ("Back:")]
		partial void Back (Foundation.NSObject sender);

		[Action ("LoginAction:")]
		partial void LoginAction (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (Message != null) {
				Message.Dispose ();
				Message = null;
			}

			if (btnLogin != null) {
				btnLogin.Dispose ();
				btnLogin = null;
			}

			if (Pin != null) {
				Pin.Dispose ();
				Pin = null;
			}
		}
	}
}
