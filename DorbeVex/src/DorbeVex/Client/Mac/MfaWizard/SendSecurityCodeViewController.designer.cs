using System;
using Foundation;
using AppKit;
using System.CodeDom.Compiler;

namespace DorbeVex.Client.Mac.MfaWizard
{
	partial class SendSecurityCodeViewController
	{
		[Outlet]
		AppKit.NSTextField Message { get; set; }

		[Action ("Logout:")]
		partial void Logout (Foundation.NSObject sender);

		[Action ("SendSecurityCode:")]
		partial void SendSecurityCode (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (Message != null) {
				Message.Dispose ();
				Message = null;
			}
		}
	}
}
