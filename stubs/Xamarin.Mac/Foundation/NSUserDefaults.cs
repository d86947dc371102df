// Stand-in for the macOS host (Xamarin.Mac): NSUserDefaults, kept as on a Mac in
// $HOME/Library/Preferences/<domain>.plist (the application's domain is its bundle identifier).
// Values are looked up in the application's domain, then in added suites, then in the registered
// defaults. Every change is written to the file at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MacHost;

namespace Foundation
{
	public enum NSUserDefaultsType { UserName, SuiteName }

	[Register ("NSUserDefaults", true)]
	public class NSUserDefaults : NSObject
	{
		public static readonly NSString DidChangeNotification = new NSString ("NSUserDefaultsDidChangeNotification");
		public static readonly string ArgumentDomain = "NSArgumentDomain";
		public static readonly string GlobalDomain = "NSGlobalDomain";
		public static readonly string RegistrationDomain = "NSRegistrationDomain";

		static readonly object gate = new object ();
		static NSUserDefaults standard;
		static readonly NSMutableDictionary registration = new NSMutableDictionary ();

		readonly string domain;
		readonly List<string> suites = new List<string> ();

		public NSUserDefaults () { domain = AppDomainName; }
		public NSUserDefaults (string name) : this (name, NSUserDefaultsType.SuiteName) { }
		public NSUserDefaults (string name, NSUserDefaultsType type) { domain = string.IsNullOrEmpty (name) ? AppDomainName : name; }

		public static NSUserDefaults StandardUserDefaults {
			get {
				lock (gate)
					return standard ?? (standard = new NSUserDefaults ());
			}
		}

		public static void ResetStandardUserDefaults () { lock (gate) standard = null; }

		static string AppDomainName => NSBundle.MainBundle.BundleIdentifier ?? Path.GetFileNameWithoutExtension (System.Reflection.Assembly.GetEntryAssembly ()?.Location ?? "mono");

		internal static string PathFor (string domainName) => Path.Combine (HostPaths.Library, "Preferences", domainName + ".plist");

		static NSMutableDictionary Load (string domainName)
		{
			var d = Plist.ReadFile (PathFor (domainName)) as NSDictionary;
			return d == null ? new NSMutableDictionary () : new NSMutableDictionary (d);
		}

		static void Save (string domainName, NSDictionary values)
		{
			HostPaths.EnsureDirectory (Path.GetDirectoryName (PathFor (domainName)));
			Plist.WriteFile (PathFor (domainName), values);
		}

		public NSObject ObjectForKey (string defaultName)
		{
			var key = new NSString (defaultName);
			lock (gate) {
				var v = Load (domain).ObjectForKey (key);
				foreach (var s in suites) {
					if (v != null)
						break;
					v = Load (s).ObjectForKey (key);
				}
				return v ?? registration.ObjectForKey (key);
			}
		}

		public NSObject this [string key] { get => ObjectForKey (key); set => SetValueForKey (value, new NSString (key)); }

		public void SetValueForKey (NSObject value, string key) => SetValueForKey (value, new NSString (key));

		public override void SetValueForKey (NSObject value, NSString key)
		{
			lock (gate) {
				var values = Load (domain);
				if (value == null)
					values.Remove (key);
				else
					values [key] = value;
				Save (domain, values);
			}
			NSNotificationCenter.DefaultCenter.PostNotificationName (DidChangeNotification, this);
		}

		public override NSObject ValueForKey (NSString key) => ObjectForKey (key);

		public void RemoveObject (string defaultName) => SetValueForKey (null, new NSString (defaultName));

		public void SetString (string value, string defaultName) => SetValueForKey (value == null ? null : new NSString (value), new NSString (defaultName));
		public void SetBool (bool value, string defaultName) => SetValueForKey (new NSNumber (value), new NSString (defaultName));
		public void SetInt (nint value, string defaultName) => SetValueForKey (new NSNumber (value), new NSString (defaultName));
		public void SetFloat (float value, string defaultName) => SetValueForKey (new NSNumber (value), new NSString (defaultName));
		public void SetDouble (double value, string defaultName) => SetValueForKey (new NSNumber (value), new NSString (defaultName));
		public void SetURL (NSUrl url, string defaultName) => SetValueForKey (url == null ? null : new NSString (url.AbsoluteString), new NSString (defaultName));
		public void SetObject (NSObject value, string defaultName) => SetValueForKey (value, new NSString (defaultName));

		public string StringForKey (string defaultName)
		{
			var v = ObjectForKey (defaultName);
			return v is NSString || v is NSNumber ? v.ToString () : null;
		}

		public bool BoolForKey (string defaultName)
		{
			var v = ObjectForKey (defaultName);
			if (v is NSNumber n)
				return n.BoolValue;
			if (v is NSString s) {
				var t = s.ToString ().Trim ();
				return t.Equals ("YES", StringComparison.OrdinalIgnoreCase) || t.Equals ("true", StringComparison.OrdinalIgnoreCase) || (long.TryParse (t, out var l) && l != 0);
			}
			return false;
		}

		public nint IntForKey (string defaultName)
		{
			var v = ObjectForKey (defaultName);
			if (v is NSNumber n)
				return n.NIntValue;
			return v is NSString s && double.TryParse (s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? (nint)(long)d : 0;
		}

		public float FloatForKey (string defaultName) => (float)DoubleForKey (defaultName);

		public double DoubleForKey (string defaultName)
		{
			var v = ObjectForKey (defaultName);
			if (v is NSNumber n)
				return n.DoubleValue;
			return v is NSString s && double.TryParse (s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;
		}

		public NSUrl URLForKey (string defaultName) => ObjectForKey (defaultName) is NSString s ? NSUrl.FromString (s) : null;
		public NSData DataForKey (string defaultName) => ObjectForKey (defaultName) as NSData;
		public NSDictionary DictionaryForKey (string defaultName) => ObjectForKey (defaultName) as NSDictionary;
		public NSObject [] ArrayForKey (string defaultName) => (ObjectForKey (defaultName) as NSArray)?.ToArray ();

		public string [] StringArrayForKey (string defaultName)
		{
			var a = ObjectForKey (defaultName) as NSArray;
			if (a == null || a.items.Any (o => !(o is NSString)))
				return null;
			return a.items.Select (o => o.ToString ()).ToArray ();
		}

		public void RegisterDefaults (NSDictionary registrationDictionary)
		{
			lock (gate)
				registration.AddEntries (registrationDictionary);
		}

		public void AddSuite (string suiteName)
		{
			lock (gate)
				if (!suites.Contains (suiteName))
					suites.Add (suiteName);
		}

		public void RemoveSuite (string suiteName)
		{
			lock (gate)
				suites.Remove (suiteName);
		}

		public NSDictionary ToDictionary ()
		{
			lock (gate) {
				var d = new NSMutableDictionary (registration);
				foreach (var s in Enumerable.Reverse (suites))
					d.AddEntries (Load (s));
				d.AddEntries (Load (domain));
				return d;
			}
		}

		public NSDictionary PersistentDomainForName (string domainName)
		{
			lock (gate)
				return File.Exists (PathFor (domainName)) ? Load (domainName) : null;
		}

		public void SetPersistentDomain (NSDictionary domain, string domainName)
		{
			lock (gate)
				Save (domainName, domain ?? new NSDictionary ());
		}

		public void RemovePersistentDomain (string domainName)
		{
			lock (gate)
				File.Delete (PathFor (domainName));
		}

		public string [] PersistentDomainNames ()
		{
			var dir = Path.Combine (HostPaths.Library, "Preferences");
			return Directory.Exists (dir) ? Directory.GetFiles (dir, "*.plist").Select (Path.GetFileNameWithoutExtension).ToArray () : new string [0];
		}

		/// <summary>Changes are written at once, so there is nothing left to write here.</summary>
		public bool Synchronize () => true;
	}
}
