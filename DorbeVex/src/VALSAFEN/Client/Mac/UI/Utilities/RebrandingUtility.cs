using DorbeVex.Client.Mac;

namespace VALSAFEN.Client.Mac.UI.Utilities
{
	/// <summary>
	/// Texts name the program as "&lt;AppName&gt;"; the bundle's name (CFBundleName in Info.plist)
	/// takes its place, so a rebranded bundle shows its own name everywhere.
	/// </summary>
	public static class RebrandingUtility
	{
		public const string AppNamePlaceholder = "<AppName>";

		public static string ResolveAppNameInString (string text)
		{
			if (string.IsNullOrEmpty (text))
				return text;

			return text.Replace (AppNamePlaceholder, ThisApp.AppName);
		}
	}
}
