/*
 * Exposes a managed window class to Objective-C under the name ProgressWindow, constructible from
 * a native handle or an archive.
 */
using System;
using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac.UI.Progress
{
	[Register ("ProgressWindow")]
	public class ProgressWindow : NSWindow
	{
		public ProgressWindow (IntPtr handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public ProgressWindow (NSCoder coder) : base (coder)
		{
		}
	}
}
