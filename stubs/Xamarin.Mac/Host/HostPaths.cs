// Stand-in for the macOS host (Xamarin.Mac): where the host keeps a Mac's per-user files here:
// $HOME/Library/... as on a Mac; the program's folder (where its exe, Info.plist and .xib files are).
using System;
using System.IO;

namespace MacHost
{
	internal static class HostPaths
	{
		public static string Home {
			get {
				var h = Environment.GetEnvironmentVariable ("HOME");
				return string.IsNullOrEmpty (h) ? Environment.GetFolderPath (Environment.SpecialFolder.UserProfile) : h;
			}
		}

		public static string Library => Path.Combine (Home, "Library");

		/// <summary>The folder of the program being run (the .exe), standing for the app bundle.</summary>
		public static string ProgramFolder {
			get {
				var entry = System.Reflection.Assembly.GetEntryAssembly ();
				var dir = entry != null && !string.IsNullOrEmpty (entry.Location) ? Path.GetDirectoryName (entry.Location) : AppDomain.CurrentDomain.BaseDirectory;
				return Path.GetFullPath (dir);
			}
		}

		public static string EnsureDirectory (string dir)
		{
			Directory.CreateDirectory (dir);
			return dir;
		}
	}
}
