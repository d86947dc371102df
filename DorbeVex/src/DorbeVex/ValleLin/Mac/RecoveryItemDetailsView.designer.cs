namespace DorbeVex.ValleLin.Mac
{
	using System;
	using System.CodeDom.Compiler;
	using Foundation;

	[Register ("RecoveryItemDetailsView")]
	public class RecoveryItemDetailsView : AppKit.NSView
	{
		public RecoveryItemDetailsView (IntPtr handle) : base (handle)
		{
			this.Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public RecoveryItemDetailsView (NSCoder coder) : base (coder)
		{
			this.Initialize ();
		}
		
		void Initialize ()
		{
		}
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
