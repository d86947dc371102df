using Foundation;

namespace VALSAFEN.Client.Mac.UI.Utilities
{
	/// <summary>
	/// Texts with markup for labels.
	/// </summary>
	public static class TextUtility
	{
		/// <summary>The HTML text as an attributed string (bold, links, the font family it names).</summary>
		public static NSAttributedString CreateWithHTML (string html)
		{
			NSDictionary documentAttributes;
			return NSAttributedString.CreateWithHTML (NSData.FromString (html ?? string.Empty, NSStringEncoding.UTF8), out documentAttributes);
		}
	}
}
