// Stand-in for the macOS host (Xamarin.Mac): NSTask runs a real process; NSProcessInfo, NSThread,
// NSLocale answer from this machine.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Foundation
{
	[Register ("NSTask", true)]
	public class NSTask : NSObject
	{
		public static readonly NSString NSTaskDidTerminateNotification = new NSString ("NSTaskDidTerminateNotification");

		Process process;

		public NSTask () { }

		public string LaunchPath { get; set; }
		public string [] Arguments { get; set; }
		public NSDictionary Environment { get; set; }
		public string CurrentDirectoryPath { get; set; }
		public NSObject StandardInput { get; set; }
		public NSObject StandardOutput { get; set; }
		public NSObject StandardError { get; set; }

		public static NSTask LaunchFromPath (string path, string [] arguments)
		{
			var t = new NSTask { LaunchPath = path, Arguments = arguments };
			t.Launch ();
			return t;
		}

		public void Launch ()
		{
			if (string.IsNullOrEmpty (LaunchPath))
				throw new ObjCRuntime.ObjCException ("NSInvalidArgumentException: launch path not set");
			var psi = new ProcessStartInfo (LaunchPath) {
				UseShellExecute = false,
				Arguments = string.Join (" ", (Arguments ?? new string [0]).Select (Quote)),
				WorkingDirectory = CurrentDirectoryPath ?? System.IO.Directory.GetCurrentDirectory (),
				RedirectStandardOutput = StandardOutput is NSPipe,
				RedirectStandardError = StandardError is NSPipe,
				RedirectStandardInput = StandardInput is NSPipe,
			};
			if (Environment != null) {
				psi.EnvironmentVariables.Clear ();
				foreach (var kv in Environment)
					psi.EnvironmentVariables [kv.Key.ToString ()] = kv.Value?.ToString ();
			}
			try {
				process = Process.Start (psi);
			} catch (System.ComponentModel.Win32Exception e) {
				throw new ObjCRuntime.ObjCException ("NSInvalidArgumentException: launch path not accessible: " + LaunchPath + " (" + e.Message + ")");
			}
			if (StandardOutput is NSPipe o) o.Attach (process.StandardOutput.BaseStream);
			if (StandardError is NSPipe er) er.Attach (process.StandardError.BaseStream);
			if (StandardInput is NSPipe i) i.AttachWriter (process.StandardInput.BaseStream);
		}

		static string Quote (string a) => a.Length > 0 && a.All (c => !char.IsWhiteSpace (c) && c != '"' && c != '\\' && c != '\'') ? a : "\"" + a.Replace ("\\", "\\\\").Replace ("\"", "\\\"") + "\"";

		public void WaitUntilExit () => process?.WaitForExit ();
		public void Terminate () { try { process?.Kill (); } catch (InvalidOperationException) { } }
		public void Interrupt () => Terminate ();
		public bool IsRunning => process != null && !process.HasExited;
		public int TerminationStatus => process != null && process.HasExited ? process.ExitCode : 0;
		public int ProcessIdentifier => process?.Id ?? 0;

		protected override void Dispose (bool disposing)
		{
			if (disposing)
				process?.Dispose ();
			base.Dispose (disposing);
		}
	}

	public class NSPipe : NSObject
	{
		System.IO.Stream read, write;
		public static NSPipe Create () => new NSPipe ();
		internal void Attach (System.IO.Stream s) => read = s;
		internal void AttachWriter (System.IO.Stream s) => write = s;
		public NSFileHandle ReadHandle => new NSFileHandle (read);
		public NSFileHandle WriteHandle => new NSFileHandle (write);
	}

	public class NSFileHandle : NSObject
	{
		readonly System.IO.Stream stream;
		internal NSFileHandle (System.IO.Stream s) { stream = s; }
		public NSData ReadDataToEndOfFile () => stream == null ? new NSData () : NSData.FromStream (stream);
		public void WriteData (NSData data) { var b = data.ToArray (); stream?.Write (b, 0, b.Length); stream?.Flush (); }
		public void CloseFile () => stream?.Dispose ();
	}

	public struct NSOperatingSystemVersion
	{
		public nint Major, Minor, PatchVersion;
		public NSOperatingSystemVersion (nint major, nint minor, nint patchVersion) { Major = major; Minor = minor; PatchVersion = patchVersion; }
		public override string ToString () => string.Format ("{0}.{1}.{2}", Major, Minor, PatchVersion);
	}

	[Register ("NSProcessInfo", true)]
	public class NSProcessInfo : NSObject
	{
		static readonly NSProcessInfo info = new NSProcessInfo ();
		NSProcessInfo () { }

		public static NSProcessInfo ProcessInfo => info;

		/// <summary>This host's operating system, shown in the Mac's words.</summary>
		public string OperatingSystemVersionString => string.Format ("Version {0} (host {1})", OperatingSystemVersion, System.Environment.OSVersion.VersionString);

		public NSOperatingSystemVersion OperatingSystemVersion {
			get {
				var v = System.Environment.OSVersion.Version;
				return new NSOperatingSystemVersion (v.Major, v.Minor, Math.Max (0, v.Build));
			}
		}

		public bool IsOperatingSystemAtLeastVersion (NSOperatingSystemVersion version) => true;
		public string ProcessName { get => Process.GetCurrentProcess ().ProcessName; set { } }
		public int ProcessIdentifier => Process.GetCurrentProcess ().Id;
		public string HostName => System.Net.Dns.GetHostName ();
		public string [] Arguments => System.Environment.GetCommandLineArgs ();
		public NSDictionary Environment {
			get {
				var d = new NSMutableDictionary ();
				foreach (System.Collections.DictionaryEntry kv in System.Environment.GetEnvironmentVariables ())
					d [new NSString (kv.Key.ToString ())] = new NSString (kv.Value?.ToString () ?? "");
				return d;
			}
		}
		public string GloballyUniqueString => Guid.NewGuid ().ToString ().ToUpperInvariant ();
		public nint ProcessorCount => System.Environment.ProcessorCount;
		public nint ActiveProcessorCount => System.Environment.ProcessorCount;
		public ulong PhysicalMemory => (ulong)new MacHost.MemoryInfo ().TotalPhysicalMemory;
		public double SystemUptime => Stopwatch.GetTimestamp () / (double)Stopwatch.Frequency;

		public NSObject BeginActivity (NSActivityOptions options, string reason) => new NSObject ();
		public void EndActivity (NSObject activity) { }
		public void DisableSuddenTermination () { }
		public void EnableSuddenTermination () { }
		public void DisableAutomaticTermination (string reason) { }
		public void EnableAutomaticTermination (string reason) { }
	}

	[Flags]
	public enum NSActivityOptions : ulong
	{
		IdleDisplaySleepDisabled = 1UL << 40, IdleSystemSleepDisabled = 1UL << 20, SuddenTerminationDisabled = 1UL << 14,
		AutomaticTerminationDisabled = 1UL << 15, UserInitiated = 0x00FFFFFFUL | IdleSystemSleepDisabled, Background = 0x000000ffUL,
		LatencyCritical = 0xFF00000000UL
	}

	[Register ("NSThread", true)]
	public class NSThread : NSObject
	{
		public NSThread () { }
		public static bool IsMain => MacHost.MainLoop.IsMainThread;
		public static bool IsMultiThreaded => true;
		public bool IsMainThread => IsMain;
		public static NSThread Current => new NSThread ();
		public static NSThread MainThread => new NSThread ();
		public static void SleepFor (double timeInterval) => Thread.Sleep (TimeSpan.FromSeconds (timeInterval));
		public static void SleepUntil (NSDate date) => Thread.Sleep (TimeSpan.FromSeconds (Math.Max (0, date.SecondsSinceNow)));
		public string Name { get => Thread.CurrentThread.Name; set { } }
	}

	[Register ("NSLocale", true)]
	public class NSLocale : NSObject
	{
		readonly CultureInfo culture;

		public NSLocale (string identifier) { culture = ToCulture (identifier); Identifier = identifier; }

		static CultureInfo ToCulture (string id)
		{
			try { return new CultureInfo ((id ?? "").Replace ('_', '-')); } catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
		}

		/// <summary>The user's language from LC_ALL, LC_MESSAGES or LANG (en_US when none is set).</summary>
		static string UserLocaleId {
			get {
				foreach (var v in new [] { "LC_ALL", "LC_MESSAGES", "LANG" }) {
					var s = System.Environment.GetEnvironmentVariable (v);
					if (string.IsNullOrEmpty (s) || s == "C" || s == "POSIX" || s.StartsWith ("C.", StringComparison.Ordinal))
						continue;
					return s.Split ('.', '@') [0];
				}
				return "en_US";
			}
		}

		public static NSLocale CurrentLocale => new NSLocale (UserLocaleId);
		public static NSLocale AutoUpdatingCurrentLocale => CurrentLocale;
		public static NSLocale SystemLocale => new NSLocale ("");

		/// <summary>LANGUAGE (colon separated) or the user's locale, as BCP 47 tags like "de-DE".</summary>
		public static string [] PreferredLanguages {
			get {
				var list = (System.Environment.GetEnvironmentVariable ("LANGUAGE") ?? "").Split (new [] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList ();
				list.Add (UserLocaleId);
				return list.Select (s => s.Split ('.', '@') [0].Replace ('_', '-')).Where (s => s.Length > 0).Distinct ().ToArray ();
			}
		}

		public static string [] AvailableLocaleIdentifiers => CultureInfo.GetCultures (CultureTypes.SpecificCultures).Select (c => c.Name.Replace ('-', '_')).ToArray ();

		public string Identifier { get; }
		public string LocaleIdentifier => Identifier;
		public string LanguageCode => culture.TwoLetterISOLanguageName;
		public string CountryCode => Identifier.Contains ("_") ? Identifier.Split ('_') [1] : null;
		public string DecimalSeparator => culture.NumberFormat.NumberDecimalSeparator;
		public string GroupingSeparator => culture.NumberFormat.NumberGroupSeparator;
		public string CurrencySymbol => culture.NumberFormat.CurrencySymbol;
		public string GetIdentifierDisplayName (string value) => ToCulture (value).DisplayName;
		public string GetLanguageCodeDisplayName (string value) => ToCulture (value).DisplayName;
		public override string Description => Identifier;
	}
}

namespace MacHost
{
	/// <summary>Reads the total memory from /proc/meminfo.</summary>
	internal sealed class MemoryInfo
	{
		public long TotalPhysicalMemory {
			get {
				try {
					foreach (var line in System.IO.File.ReadLines ("/proc/meminfo"))
						if (line.StartsWith ("MemTotal:", StringComparison.Ordinal))
							return long.Parse (line.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries) [1]) * 1024;
				} catch (System.IO.IOException) { }
				return 0;
			}
		}
	}
}
