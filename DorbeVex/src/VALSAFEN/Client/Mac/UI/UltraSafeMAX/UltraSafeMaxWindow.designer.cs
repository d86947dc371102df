using System;
using System.CodeDom.Compiler;
using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac.UI.UltraSafeMAX
{
	[Register ("UltraSafeMaxWindow")]
	public class UltraSafeMaxWindow : NSWindow
	{
		public UltraSafeMaxWindow(IntPtr handle) : base(handle) {
			Initialize ();
		}

		[Export("initWithCoder:")]
		public UltraSafeMaxWindow(NSCoder coder) : base(coder) {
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
