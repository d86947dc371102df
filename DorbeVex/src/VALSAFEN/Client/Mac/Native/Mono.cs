using System;
using System.Reflection;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// The Mono runtime the program runs on.
	/// </summary>
	public static class Mono
	{
		/// <summary>
		/// The runtime's display name, e.g. "6.8.0.105 (Debian 6.8.0.105+dfsg-3.3)"; null when not
		/// running on Mono.
		/// </summary>
		public static string Version ()
		{
			var runtime = Type.GetType ("Mono.Runtime");
			var displayName = runtime?.GetMethod ("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
			return displayName?.Invoke (null, null) as string;
		}
	}
}
