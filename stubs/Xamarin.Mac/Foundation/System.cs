// Stand-in for the macOS host (Xamarin.Mac): user defaults ($HOME/Library/Preferences/<domain>.plist,
// written at every change), the main bundle (the program's folder, with Info.plist beside the exe),
// search paths ($HOME/Library/...), file attributes (lstat/chmod), processes, locale, notifications.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using MacHost;
using Mono.Unix.Native;

namespace Foundation
{
	public class NSUserDefaults : NSObject
	{
		static readonly object gate = new object();
		static NSUserDefaults standard;
		readonly string domain;
		readonly List<string> suites = new List<string>();
		public NSUserDefaults() { domain = NSBundle.MainBundle.BundleIdentifier ?? Path.GetFileNameWithoutExtension(HostPaths.Program); }
		public static NSUserDefaults StandardUserDefaults { get { lock (gate) return standard ?? (standard = new NSUserDefaults()); } }
		static string FileOf(string d) => Path.Combine(HostPaths.Library, "Preferences", d + ".plist");
		static NSMutableDictionary Load(string d) => Plist.ReadFile(FileOf(d)) is NSDictionary x ? new NSMutableDictionary(x) : new NSMutableDictionary();
		static void Save(string d, NSDictionary values)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FileOf(d)));
			Plist.WriteFile(FileOf(d), values);
		}
		public NSObject ObjectForKey(string key)
		{
			lock (gate)
				return new[] { domain }.Concat(suites).Select(d => Load(d)[key]).FirstOrDefault(v => v != null);
		}
		public override NSObject ValueForKey(NSString key) => ObjectForKey(key);
		public override void SetValueForKey(NSObject value, NSString key)
		{
			lock (gate) {
				var values = Load(domain);
				values.Set(key, value);
				Save(domain, values);
			}
		}
		public void RemoveObject(string key) => SetValueForKey(null, new NSString(key));
		public void SetString(string value, string key) => SetValueForKey(value == null ? null : new NSString(value), new NSString(key));
		public void SetBool(bool value, string key) => SetValueForKey(new NSNumber(value), new NSString(key));
		public string StringForKey(string key) { var v = ObjectForKey(key); return v is NSString || v is NSNumber ? v.ToString() : null; }
		public bool BoolForKey(string key) { var v = ObjectForKey(key); return v is NSNumber n ? n.BoolValue : v is NSString s && (s == "YES" || s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase)); }
		public nint IntForKey(string key) { var v = ObjectForKey(key); return v is NSNumber n ? n.NIntValue : v is NSString s && long.TryParse(s, out var l) ? (nint)l : 0; }
		public string[] StringArrayForKey(string key) => ObjectForKey(key) is NSArray a && a.items.All(o => o is NSString) ? a.items.Select(o => o.ToString()).ToArray() : null;
		public void AddSuite(string suiteName) { lock (gate) suites.Add(suiteName); }
		public void SetPersistentDomain(NSDictionary values, string domainName) { lock (gate) Save(domainName, values); }
		public bool Synchronize() => true;
	}

	public class NSBundle : NSObject
	{
		static NSBundle main;
		NSDictionary info;
		public static NSBundle MainBundle => main ?? (main = new NSBundle());
		public string BundlePath => HostPaths.ProgramFolder;
		public NSDictionary InfoDictionary => info ?? (info = Plist.ReadFile(Path.Combine(BundlePath, "Info.plist")) as NSDictionary ?? new NSDictionary());
		public NSObject ObjectForInfoDictionary(string key) => InfoDictionary[key];
		public string BundleIdentifier => ObjectForInfoDictionary("CFBundleIdentifier")?.ToString();
		public string PathForResource(string name, string ofType)
		{
			var file = string.IsNullOrEmpty(ofType) ? name : name + "." + ofType;
			// Any file of that name under the program's folder, at any depth, is found, and the
			// shortest path wins. NSBundle looks only in the bundle's resource folder and its
			// localizations.
			return Directory.EnumerateFiles(BundlePath, file, SearchOption.AllDirectories).OrderBy(f => f.Length).FirstOrDefault();
		}
	}

	public enum NSSearchPathDirectory : ulong { ApplicationDirectory = 1, LibraryDirectory = 5, UserDirectory = 7, DocumentDirectory = 9, DesktopDirectory = 12, CachesDirectory = 13, ApplicationSupportDirectory = 14, DownloadsDirectory = 15 }
	[Flags] public enum NSSearchPathDomain : ulong { None = 0, User = 1, Local = 2, Network = 4, System = 8, All = 0xffff }

	public static class NSSearchPath
	{
		public static string[] GetDirectories(NSSearchPathDirectory directory, NSSearchPathDomain domainMask, bool expandTilde = true)
		{
			string rel;
			switch (directory) {
			case NSSearchPathDirectory.ApplicationDirectory: rel = "/Applications"; break;
			case NSSearchPathDirectory.LibraryDirectory: rel = "/Library"; break;
			case NSSearchPathDirectory.DocumentDirectory: rel = "/Documents"; break;
			case NSSearchPathDirectory.DesktopDirectory: rel = "/Desktop"; break;
			case NSSearchPathDirectory.CachesDirectory: rel = "/Library/Caches"; break;
			case NSSearchPathDirectory.ApplicationSupportDirectory: rel = "/Library/Application Support"; break;
			case NSSearchPathDirectory.DownloadsDirectory: rel = "/Downloads"; break;
			default: rel = ""; break;
			}
			var r = new List<string>();
			if ((domainMask & NSSearchPathDomain.User) != 0) r.Add((expandTilde ? HostPaths.Home : "~") + rel);
			// The Network and System domains give nothing in this stub. Foundation returns their
			// folders, such as /System/Library for the System domain.
			if ((domainMask & NSSearchPathDomain.Local) != 0 && rel.Length > 0) r.Add(rel);
			return r.ToArray();
		}
	}

	public enum NSFileType { Directory, Regular, SymbolicLink, Socket, CharacterSpecial, BlockSpecial, Unknown }

	public class NSFileAttributes
	{
		public nuint? PosixPermissions { get; set; }
		public NSFileType? Type { get; set; }
		public ulong? Size { get; set; }
	}

	public class NSFileManager : NSObject
	{
		public static NSFileManager DefaultManager { get; } = new NSFileManager();
		public NSFileAttributes GetAttributes(string path) => GetAttributes(path, out _);
		// The item's own attributes (a symbolic link is not followed), as attributesOfItemAtPath:.
		public NSFileAttributes GetAttributes(string path, out NSError error)
		{
			error = null;
			if (Syscall.lstat(path, out var st) != 0) {
				error = new NSError(new NSString("NSCocoaErrorDomain"), 260) { Message = path + ": " + Stdlib.GetLastError() };
				return null;
			}
			var t = st.st_mode & FilePermissions.S_IFMT;
			return new NSFileAttributes {
				PosixPermissions = (nuint)((uint)st.st_mode & 0xfff), Size = (ulong)st.st_size,
				Type = t == FilePermissions.S_IFDIR ? NSFileType.Directory : t == FilePermissions.S_IFREG ? NSFileType.Regular : t == FilePermissions.S_IFLNK ? NSFileType.SymbolicLink
					: t == FilePermissions.S_IFSOCK ? NSFileType.Socket : t == FilePermissions.S_IFCHR ? NSFileType.CharacterSpecial : t == FilePermissions.S_IFBLK ? NSFileType.BlockSpecial : NSFileType.Unknown
			};
		}
		public bool SetAttributes(NSFileAttributes attributes, string path, out NSError error)
		{
			error = null;
			if (attributes.PosixPermissions.HasValue && Syscall.chmod(path, (FilePermissions)(uint)attributes.PosixPermissions.Value) != 0)
				error = new NSError(new NSString("NSCocoaErrorDomain"), 513) { Message = path + ": " + Stdlib.GetLastError() };
			return error == null;
		}
	}

	public class NSTask : NSObject
	{
		Process process;
		public string LaunchPath { get; set; }
		public string[] Arguments { get; set; }
		public void Launch()
		{
			var psi = new ProcessStartInfo(LaunchPath, string.Join(" ", (Arguments ?? new string[0]).Select(a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""))) { UseShellExecute = false };
			try { process = Process.Start(psi); } catch (System.ComponentModel.Win32Exception e) { throw new ObjCRuntime.ObjCException("NSInvalidArgumentException: launch path not accessible: " + LaunchPath + " (" + e.Message + ")"); }
		}
		public void WaitUntilExit() => process?.WaitForExit();
		protected override void Dispose(bool disposing) { process?.Dispose(); base.Dispose(disposing); }
	}

	public class NSProcessInfo : NSObject
	{
		public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();
		/// <summary>
		/// The parentheses hold the .NET platform name here, where Foundation puts the build
		/// number.
		/// </summary>
		public string OperatingSystemVersionString => "Version " + Environment.OSVersion.Version + " (" + Environment.OSVersion.Platform + ")";
	}

	public class NSThread : NSObject
	{
		public static bool IsMain => MainLoop.IsMainThread;
	}

	public class NSLocale : NSObject
	{
		NSLocale(string id) { Identifier = id; }
		// The user's language from LC_ALL, LC_MESSAGES or LANG; en_US when none is set.
		static string UserId => new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable)
			.FirstOrDefault(s => !string.IsNullOrEmpty(s) && s != "C" && s != "POSIX" && !s.StartsWith("C."))?.Split('.', '@')[0] ?? "en_US";
		public static NSLocale CurrentLocale => new NSLocale(UserId);
		/// <summary>
		/// The list is built from LANGUAGE and the locale variables. Foundation reads it from the
		/// AppleLanguages default.
		/// </summary>
		public static string[] PreferredLanguages => (Environment.GetEnvironmentVariable("LANGUAGE") ?? "").Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries)
			.Concat(new[] { UserId }).Select(s => s.Split('.', '@')[0].Replace('_', '-')).Distinct().ToArray();
		public string Identifier { get; }
	}

	public class NSNotification : NSObject
	{
		public NSNotification(string name, NSObject obj) { Name = name; Object = obj; }
		public string Name { get; }
		public NSObject Object { get; }
	}

	// A number field's formatter: typed text becomes an NSNumber; text that is no number is refused.
	public class NSNumberFormatter : NSFormatter
	{
		public override bool GetObjectValue(out NSObject obj, string str, out NSString error)
		{
			error = null;
			// Text is parsed with the invariant culture, so a comma decimal separator is refused.
			// NSNumberFormatter parses with the current locale by default.
			obj = long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? new NSNumber(l)
				: double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? new NSNumber(d) : null;
			if (obj == null) error = new NSString("not a number");
			return obj != null;
		}
	}

	public abstract class NSFormatter : NSObject
	{
		public virtual string StringFor(NSObject value) => value?.ToString();
		public virtual bool GetObjectValue(out NSObject obj, string str, out NSString error) { obj = new NSString(str); error = null; return true; }
		public virtual bool IsPartialStringValid(ref string partialString, out NSRange proposedSelRange, string origString, NSRange origSelRange, out string error)
		{
			proposedSelRange = new NSRange(partialString.Length, 0);
			error = null;
			return true;
		}
	}
}
