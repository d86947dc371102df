// Stand-in for the macOS host (Xamarin.Mac): a view's layer (there is no screen to draw on).
namespace CoreAnimation
{
	public class CALayer : Foundation.NSObject { }
}
