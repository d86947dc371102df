using System;
using Foundation;
using AppKit;

namespace DorbeVex.Client.Mac
{
	/// <summary>
	/// The registered name must match the class name the XIB refers to, or the window loads as a
	/// plain NSWindow.
	/// </summary>
	[Register ("SignUpWindow")]
	public class SignUpWindow : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public SignUpWindow (IntPtr handle) : base (handle)
		{
			// Both native construction paths share one initializer so setup runs however the
			// window is created.
			Initialize ();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public SignUpWindow (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{
		}

		#endregion

		void ReleaseDesignerOutlets ()
		{

		}
	}
}
