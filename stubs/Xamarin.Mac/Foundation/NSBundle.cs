// Stand-in for the macOS host (Xamarin.Mac): NSBundle (the program's folder stands for the app
// bundle; Info.plist beside the exe is its info dictionary) and NSSearchPath ($HOME/Library/...).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using MacHost;

namespace Foundation
{
	[Register ("NSBundle", true)]
	public class NSBundle : NSObject
	{
		static NSBundle main;
		readonly string path;
		NSDictionary info;
		readonly ConcurrentDictionary<string, string> resourceCache = new ConcurrentDictionary<string, string> ();

		NSBundle (string path) { this.path = path; }

		public static NSBundle MainBundle => main ?? (main = new NSBundle (HostPaths.ProgramFolder));

		public static NSBundle FromPath (string path) => Directory.Exists (path) ? new NSBundle (Path.GetFullPath (path)) : null;

		public static NSBundle FromIdentifier (string str) => MainBundle.BundleIdentifier == str ? MainBundle : null;

		public static NSBundle FromClass (Class c) => MainBundle;

		public string BundlePath => path;
		public string ResourcePath => path;
		public string ExecutablePath => System.Reflection.Assembly.GetEntryAssembly ()?.Location;
		public string PrivateFrameworksPath => path;
		public string BuiltInPlugInsPath => Path.Combine (path, "PlugIns");
		public NSUrl BundleUrl => new NSUrl (path, true);
		public NSUrl ResourceUrl => new NSUrl (path, true);

		/// <summary>Info.plist beside the program (or in its Contents folder).</summary>
		public NSDictionary InfoDictionary {
			get {
				if (info == null) {
					var file = new [] { Path.Combine (path, "Info.plist"), Path.Combine (path, "Contents", "Info.plist"), Path.Combine (path, "..", "Info.plist") }.FirstOrDefault (File.Exists);
					info = (file == null ? null : Plist.ReadFile (file) as NSDictionary) ?? new NSDictionary ();
				}
				return info;
			}
		}

		public NSDictionary LocalizedInfoDictionary => InfoDictionary;

		public NSObject ObjectForInfoDictionary (string key) => InfoDictionary.ObjectForKey (new NSString (key));

		public string BundleIdentifier => ObjectForInfoDictionary ("CFBundleIdentifier")?.ToString ();

		public string DevelopmentLocalization => ObjectForInfoDictionary ("CFBundleDevelopmentRegion")?.ToString () ?? "en";

		public string [] Localizations => new [] { DevelopmentLocalization };

		public string [] PreferredLocalizations => Localizations;

		public string PathForResource (string name, string ofType) => PathForResource (name, ofType, null);

		/// <summary>The first file named name.ofType anywhere under the program's folder, or null.</summary>
		public string PathForResource (string name, string ofType, string subpath)
		{
			if (string.IsNullOrEmpty (name))
				return null;
			var file = string.IsNullOrEmpty (ofType) ? name : name + "." + ofType.TrimStart ('.');
			var key = (subpath ?? "") + "/" + file;
			return resourceCache.GetOrAdd (key, _ => {
				var root = string.IsNullOrEmpty (subpath) ? path : Path.Combine (path, subpath);
				if (!Directory.Exists (root))
					return null;
				var direct = Path.Combine (root, file);
				if (File.Exists (direct) || Directory.Exists (direct))
					return direct;
				return Directory.EnumerateFiles (root, file, SearchOption.AllDirectories).OrderBy (f => f.Length).FirstOrDefault ();
			});
		}

		public string [] PathsForResources (string fileType) => Directory.EnumerateFiles (path, "*." + fileType.TrimStart ('.'), SearchOption.AllDirectories).ToArray ();

		public NSUrl GetUrlForResource (string name, string fileExtension) => PathForResource (name, fileExtension) is string p ? new NSUrl (p, false) : null;

		public NSUrl GetUrlForResource (string name, string fileExtension, string subdirectory) => PathForResource (name, fileExtension, subdirectory) is string p ? new NSUrl (p, false) : null;

		public string LocalizedString (string key, string value, string table) => string.IsNullOrEmpty (value) ? key : value;

		public NSString LocalizedString (NSString key, NSString value, NSString table) => value == null || value.Length == 0 ? key : value;

		public string LocalizedString (string key, string comment) => key;

		public bool Load () => true;

		public bool IsLoaded => true;
	}

	public enum NSSearchPathDirectory : ulong
	{
		ApplicationDirectory = 1, DemoApplicationDirectory, DeveloperApplicationDirectory, AdminApplicationDirectory, LibraryDirectory,
		DeveloperDirectory, UserDirectory, DocumentationDirectory, DocumentDirectory, CoreServiceDirectory, AutosavedInformationDirectory = 11,
		DesktopDirectory = 12, CachesDirectory = 13, ApplicationSupportDirectory = 14, DownloadsDirectory = 15, InputMethodsDirectory = 16,
		MoviesDirectory = 17, MusicDirectory = 18, PicturesDirectory = 19, PrinterDescriptionDirectory = 20, SharedPublicDirectory = 21,
		PreferencePanesDirectory = 22, ApplicationScriptsDirectory = 23, ItemReplacementDirectory = 99, AllApplicationsDirectory = 100,
		AllLibrariesDirectory = 101, TrashDirectory = 102
	}

	[Flags]
	public enum NSSearchPathDomain : ulong { None = 0, User = 1, Local = 2, Network = 4, System = 8, All = 0x0ffff }

	public static class NSSearchPath
	{
		/// <summary>As on a Mac: the user domain answers folders under $HOME (~ when not expanded).</summary>
		public static string [] GetDirectories (NSSearchPathDirectory directory, NSSearchPathDomain domainMask, bool expandTilde = true)
		{
			var result = new System.Collections.Generic.List<string> ();
			if ((domainMask & NSSearchPathDomain.User) != 0) {
				var rel = UserRelative (directory);
				if (rel != null)
					result.Add ((expandTilde ? HostPaths.Home : "~") + (rel.Length > 0 ? "/" + rel : ""));
			}
			if ((domainMask & NSSearchPathDomain.Local) != 0 && SystemRelative (directory) is string local)
				result.Add ("/" + local);
			if ((domainMask & NSSearchPathDomain.System) != 0 && SystemRelative (directory) is string sys)
				result.Add ("/System/" + sys);
			return result.ToArray ();
		}

		static string UserRelative (NSSearchPathDirectory d)
		{
			switch (d) {
			case NSSearchPathDirectory.ApplicationDirectory: return "Applications";
			case NSSearchPathDirectory.LibraryDirectory: return "Library";
			case NSSearchPathDirectory.UserDirectory: return "";
			case NSSearchPathDirectory.DocumentationDirectory: return "Library/Documentation";
			case NSSearchPathDirectory.DocumentDirectory: return "Documents";
			case NSSearchPathDirectory.AutosavedInformationDirectory: return "Library/Autosave Information";
			case NSSearchPathDirectory.DesktopDirectory: return "Desktop";
			case NSSearchPathDirectory.CachesDirectory: return "Library/Caches";
			case NSSearchPathDirectory.ApplicationSupportDirectory: return "Library/Application Support";
			case NSSearchPathDirectory.DownloadsDirectory: return "Downloads";
			case NSSearchPathDirectory.InputMethodsDirectory: return "Library/Input Methods";
			case NSSearchPathDirectory.MoviesDirectory: return "Movies";
			case NSSearchPathDirectory.MusicDirectory: return "Music";
			case NSSearchPathDirectory.PicturesDirectory: return "Pictures";
			case NSSearchPathDirectory.SharedPublicDirectory: return "Public";
			case NSSearchPathDirectory.PreferencePanesDirectory: return "Library/PreferencePanes";
			case NSSearchPathDirectory.ApplicationScriptsDirectory: return "Library/Application Scripts";
			case NSSearchPathDirectory.TrashDirectory: return ".Trash";
			default: return null;
			}
		}

		static string SystemRelative (NSSearchPathDirectory d)
		{
			switch (d) {
			case NSSearchPathDirectory.ApplicationDirectory: return "Applications";
			case NSSearchPathDirectory.LibraryDirectory: return "Library";
			case NSSearchPathDirectory.CachesDirectory: return "Library/Caches";
			case NSSearchPathDirectory.ApplicationSupportDirectory: return "Library/Application Support";
			default: return null;
			}
		}
	}
}
