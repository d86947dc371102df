// Stand-in for the macOS host (Xamarin.Mac): where the host prints what a user would see
// (standard output) and its own warnings (standard error).
using System;

namespace MacHost
{
	internal static class HostConsole
	{
		static readonly object gate = new object ();

		public static bool Verbose => Environment.GetEnvironmentVariable ("MAC_HOST_VERBOSE") == "1";

		public static void Out (string text)
		{
			lock (gate) {
				Console.Out.WriteLine (text);
				Console.Out.Flush ();
			}
		}

		public static void Out (string format, params object [] args) => Out (args.Length == 0 ? format : string.Format (format, args));

		public static void Warn (string format, params object [] args)
		{
			lock (gate) {
				Console.Error.WriteLine ("[host] " + (args.Length == 0 ? format : string.Format (format, args)));
				Console.Error.Flush ();
			}
		}

		public static void Error (string format, params object [] args) => Warn (format, args);

		public static void Debug (string format, params object [] args)
		{
			if (Verbose)
				Warn (format, args);
		}
	}
}
