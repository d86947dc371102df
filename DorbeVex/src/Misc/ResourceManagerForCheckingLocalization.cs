using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Misc
{
	/// <summary>
	/// A resource manager for checking the translations ("--showLocalizedString"): a text found in
	/// the resources shows between [ and ], a key with no text shows as !key!, so texts that
	/// bypass the resources or miss a translation stand out on screen.
	/// </summary>
	public class ResourceManagerForCheckingLocalization : ResourceManager
	{
		public ResourceManagerForCheckingLocalization (string baseName, Assembly assembly)
			: base (baseName, assembly)
		{
		}

		public override string GetString (string name)
		{
			return GetString (name, null);
		}

		public override string GetString (string name, CultureInfo culture)
		{
			var text = base.GetString (name, culture);
			return text == null ? "!" + name + "!" : "[" + text + "]";
		}
	}
}
