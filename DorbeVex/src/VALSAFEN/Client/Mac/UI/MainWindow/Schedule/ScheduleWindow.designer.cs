using AppKit;
using Foundation;
using System;
using System.CodeDom.Compiler;

namespace VALSAFEN.Client.Mac.UI.MainWindow.Schedule
{
	[Register ("ScheduleWindow")]
	public class ScheduleWindow : NSWindow
	{
		public ScheduleWindow(IntPtr handle) : base(handle) {
			Initialize ();
		}

		[Export("initWithCoder:")]
		public ScheduleWindow(NSCoder coder) : base(coder) {
			Initialize ();
		}

		void Initialize()
		{
		}

		private void ReleaseDesignerOutlets() 
		{
		}
	}
}
