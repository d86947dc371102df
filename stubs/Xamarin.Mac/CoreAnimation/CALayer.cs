// Stand-in for the macOS host (Xamarin.Mac): CoreAnimation's layer, which a view may have; it
// only keeps its properties (there is no screen).
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
	[Register ("CALayer", true)]
	public class CALayer : NSObject
	{
		public CALayer () { }
		public CGRect Frame { get; set; }
		public CGRect Bounds { get; set; }
		public CGColor BackgroundColor { get; set; }
		public CGColor BorderColor { get; set; }
		public nfloat BorderWidth { get; set; }
		public nfloat CornerRadius { get; set; }
		public float Opacity { get; set; } = 1;
		public bool Hidden { get; set; }
		public bool MasksToBounds { get; set; }
		public CALayer [] Sublayers { get; set; }
		public void AddSublayer (CALayer layer) { Sublayers = Sublayers == null ? new [] { layer } : System.Linq.Enumerable.ToArray (System.Linq.Enumerable.Append (Sublayers, layer)); }
		public void RemoveFromSuperLayer () { }
		public void SetNeedsDisplay () { }
	}

	public static class CATransaction
	{
		public static void Begin () { }
		public static void Commit () { }
		public static bool DisableActions { get; set; }
		public static double AnimationDuration { get; set; }
	}
}
