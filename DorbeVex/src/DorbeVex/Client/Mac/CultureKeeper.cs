using System.Globalization;
using System.Threading;

namespace DorbeVex.Client.Mac
{
	/// <summary>
	/// Remembers the language the program runs in, so that work on other threads (backup and
	/// recovery tasks) shows its texts in the same language.
	/// </summary>
	public static class CultureKeeper
	{
		static CultureInfo culture;
		static CultureInfo uiCulture;

		/// <summary>Remembers the calling thread's culture and UI culture.</summary>
		public static void KeepCurrentCulture ()
		{
			culture = Thread.CurrentThread.CurrentCulture;
			uiCulture = Thread.CurrentThread.CurrentUICulture;
		}

		/// <summary>Puts the remembered cultures on the calling thread; nothing when none is kept.</summary>
		public static void ApplyCulture ()
		{
			if (culture != null)
				Thread.CurrentThread.CurrentCulture = culture;
			if (uiCulture != null)
				Thread.CurrentThread.CurrentUICulture = uiCulture;
		}
	}
}
