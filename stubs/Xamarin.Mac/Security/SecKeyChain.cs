// Stand-in for the macOS host (Xamarin.Mac): the user's keychain. Items live in a plist file,
// $HOME/Library/Keychains/login.keychain.plist (mode 600), with the rules of the real keychain:
// an item is found when its class and every attribute that the query sets match; adding an item
// whose primary key (class + account + service, or + server for internet passwords) exists
// fails with DuplicateItem; Update and Remove act on every match.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using MacHost;

namespace Security
{
	public enum SecKind { InternetPassword, GenericPassword, Certificate, Key, Identity }

	public enum SecStatusCode
	{
		Success = 0, Unimplemented = -4, Param = -50, Allocate = -108, NotAvailable = -25291, ReadOnly = -25292,
		AuthFailed = -25293, NoSuchKeyChain = -25294, InvalidKeyChain = -25295, DuplicateKeyChain = -25296,
		DuplicateItem = -25299, ItemNotFound = -25300, InteractionNotAllowed = -25308, Decode = -26275,
		IO = -36, OpWr = -49, UserCanceled = -128, BadReq = -909, InternalComponent = -2070, NoDefaultKeychain = -25307,
	}

	public enum SecAccessible { Invalid = -1, WhenUnlocked, AfterFirstUnlock, Always, WhenUnlockedThisDeviceOnly, AfterFirstUnlockThisDeviceOnly, AlwaysThisDeviceOnly, WhenPasscodeSetThisDeviceOnly }

	public enum SecProtocol { Invalid = -1, Ftp, FtpAccount, Http, Irc, Nntp, Pop3, Smtp, Socks, Imap, Ldap, AppleTalk, Afp, Telnet, Ssh, Ftps, Https, HttpProxy, HttpsProxy, FtpProxy, Smb, Rtsp, RtspProxy, Daap, Eppc, Ipp, Nntps, Ldaps, Telnets, Imaps, Ircs, Pop3s }

	public enum SecAuthenticationType { Invalid = -1, Ntlm, Msn, Dpa, Rpa, HttpBasic, HttpDigest, HtmlForm, Default }

	public class SecRecord : IDisposable
	{
		internal readonly Dictionary<string, object> attrs = new Dictionary<string, object> ();

		public SecRecord (SecKind secKind) { Kind = secKind; }

		internal SecRecord (SecKind kind, Dictionary<string, object> values) : this (kind)
		{
			foreach (var kv in values)
				attrs [kv.Key] = kv.Value;
		}

		public SecKind Kind { get; }

		T Get<T> (string k) => attrs.TryGetValue (k, out var v) && v is T t ? t : default (T);
		void Set (string k, object v) { if (v == null) attrs.Remove (k); else attrs [k] = v; }

		public string Service { get => Get<string> ("svce"); set => Set ("svce", value); }
		public string Account { get => Get<string> ("acct"); set => Set ("acct", value); }
		public string Label { get => Get<string> ("labl"); set => Set ("labl", value); }
		public string ApplicationLabel { get => Get<string> ("klbl"); set => Set ("klbl", value); }
		public string Description { get => Get<string> ("desc"); set => Set ("desc", value); }
		public string Comment { get => Get<string> ("icmt"); set => Set ("icmt", value); }
		public string Server { get => Get<string> ("srvr"); set => Set ("srvr", value); }
		public string Path { get => Get<string> ("path"); set => Set ("path", value); }
		public string SecurityDomain { get => Get<string> ("sdmn"); set => Set ("sdmn", value); }
		public string AccessGroup { get => Get<string> ("agrp"); set => Set ("agrp", value); }
		public int Creator { get => Get<int> ("crtr"); set => Set ("crtr", value); }
		public int CreatorType { get => Get<int> ("type"); set => Set ("type", value); }
		public int Port { get => Get<int> ("port"); set => Set ("port", value); }
		public bool IsInvisible { get => Get<bool> ("invi"); set => Set ("invi", value); }
		public bool IsNegative { get => Get<bool> ("nega"); set => Set ("nega", value); }
		public SecProtocol Protocol { get => attrs.ContainsKey ("ptcl") ? (SecProtocol)Get<int> ("ptcl") : SecProtocol.Invalid; set => Set ("ptcl", (int)value); }
		public SecAuthenticationType AuthenticationType { get => attrs.ContainsKey ("atyp") ? (SecAuthenticationType)Get<int> ("atyp") : SecAuthenticationType.Invalid; set => Set ("atyp", (int)value); }
		public SecAccessible Accessible { get => attrs.ContainsKey ("pdmn") ? (SecAccessible)Get<int> ("pdmn") : SecAccessible.Invalid; set => Set ("pdmn", (int)value); }
		public NSDate CreationDate { get => Get<NSDate> ("cdat"); set => Set ("cdat", value); }
		public NSDate ModificationDate { get => Get<NSDate> ("mdat"); set => Set ("mdat", value); }
		public NSData Generic { get => Get<NSData> ("gena"); set => Set ("gena", value); }
		public NSData ValueData { get => Get<NSData> ("v_Data"); set => Set ("v_Data", value); }
		public NSObject MatchItem { get; set; }
		public bool? Synchronizable { get => attrs.ContainsKey ("sync") ? Get<bool> ("sync") : (bool?)null; set => Set ("sync", value); }

		public SecRecord Clone () => new SecRecord (Kind, attrs);

		public void Dispose () { }
	}

	public static class SecKeyChain
	{
		static readonly object gate = new object ();

		static string FilePath => System.IO.Path.Combine (HostPaths.Library, "Keychains", "login.keychain.plist");

		static string ClassName (SecKind k)
		{
			switch (k) {
			case SecKind.GenericPassword: return "genp";
			case SecKind.InternetPassword: return "inet";
			case SecKind.Certificate: return "cert";
			case SecKind.Key: return "keys";
			default: return "idnt";
			}
		}

		static string [] PrimaryKey (SecKind k)
		{
			switch (k) {
			case SecKind.GenericPassword: return new [] { "acct", "svce", "agrp" };
			case SecKind.InternetPassword: return new [] { "acct", "sdmn", "srvr", "ptcl", "atyp", "port", "path", "agrp" };
			default: return new [] { "labl", "klbl", "agrp" };
			}
		}

		static List<SecRecord> Load ()
		{
			var list = new List<SecRecord> ();
			if (!(Plist.ReadFile (FilePath) is NSArray items))
				return list;
			foreach (var o in items) {
				if (!(o is NSDictionary d))
					continue;
				var cls = d ["class"]?.ToString ();
				var kind = Enum.GetValues (typeof (SecKind)).Cast<SecKind> ().FirstOrDefault (k => ClassName (k) == cls);
				var r = new SecRecord (kind);
				foreach (var kv in d) {
					var key = kv.Key.ToString ();
					if (key == "class")
						continue;
					r.attrs [key] = kv.Value is NSString s ? (object)s.ToString () : kv.Value is NSNumber n ? (n.IsBool ? (object)n.BoolValue : n.Int32Value) : kv.Value;
				}
				list.Add (r);
			}
			return list;
		}

		static void Save (List<SecRecord> items)
		{
			var array = new NSMutableArray ();
			foreach (var r in items) {
				var d = new NSMutableDictionary ();
				d ["class"] = new NSString (ClassName (r.Kind));
				foreach (var kv in r.attrs.OrderBy (kv => kv.Key, StringComparer.Ordinal))
					d [kv.Key] = NSObject.FromObject (kv.Value);
				array.Add (d);
			}
			var dir = HostPaths.EnsureDirectory (System.IO.Path.GetDirectoryName (FilePath));
			Plist.WriteFile (FilePath, array);
			try {
				Mono.Unix.Native.Syscall.chmod (FilePath, Mono.Unix.Native.FilePermissions.S_IRUSR | Mono.Unix.Native.FilePermissions.S_IWUSR);
			} catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) {
			}
		}

		static bool Matches (SecRecord item, SecRecord query)
		{
			if (item.Kind != query.Kind)
				return false;
			foreach (var kv in query.attrs) {
				if (kv.Key == "v_Data")
					continue;
				if (!item.attrs.TryGetValue (kv.Key, out var v) || !Equals (NSObject.FromObject (v), NSObject.FromObject (kv.Value)))
					return false;
			}
			return true;
		}

		static bool SamePrimaryKey (SecRecord a, SecRecord b)
		{
			if (a.Kind != b.Kind)
				return false;
			foreach (var k in PrimaryKey (a.Kind)) {
				a.attrs.TryGetValue (k, out var x);
				b.attrs.TryGetValue (k, out var y);
				if (!Equals (NSObject.FromObject (x), NSObject.FromObject (y)))
					return false;
			}
			return true;
		}

		public static SecStatusCode Add (SecRecord record)
		{
			if (record == null)
				return SecStatusCode.Param;
			lock (gate) {
				var items = Load ();
				if (items.Any (i => SamePrimaryKey (i, record)))
					return SecStatusCode.DuplicateItem;
				var stored = record.Clone ();
				stored.CreationDate = stored.ModificationDate = NSDate.Now;
				items.Add (stored);
				Save (items);
				return SecStatusCode.Success;
			}
		}

		public static SecStatusCode Update (SecRecord query, SecRecord newAttributes)
		{
			if (query == null || newAttributes == null)
				return SecStatusCode.Param;
			lock (gate) {
				var items = Load ();
				var found = items.Where (i => Matches (i, query)).ToList ();
				if (found.Count == 0)
					return SecStatusCode.ItemNotFound;
				foreach (var item in found) {
					var updated = item.Clone ();
					foreach (var kv in newAttributes.attrs)
						updated.attrs [kv.Key] = kv.Value;
					if (items.Any (other => !ReferenceEquals (other, item) && SamePrimaryKey (other, updated)))
						return SecStatusCode.DuplicateItem;
					item.attrs.Clear ();
					foreach (var kv in updated.attrs)
						item.attrs [kv.Key] = kv.Value;
					item.ModificationDate = NSDate.Now;
				}
				Save (items);
				return SecStatusCode.Success;
			}
		}

		public static SecStatusCode Remove (SecRecord record)
		{
			if (record == null)
				return SecStatusCode.Param;
			lock (gate) {
				var items = Load ();
				int removed = items.RemoveAll (i => Matches (i, record));
				if (removed == 0)
					return SecStatusCode.ItemNotFound;
				Save (items);
				return SecStatusCode.Success;
			}
		}

		public static SecRecord QueryAsRecord (SecRecord query, out SecStatusCode result)
		{
			var all = QueryAsRecord (query, 1, out result);
			return all == null ? null : all [0];
		}

		public static SecRecord [] QueryAsRecord (SecRecord query, int max, out SecStatusCode result)
		{
			if (query == null) {
				result = SecStatusCode.Param;
				return null;
			}
			lock (gate) {
				var found = Load ().Where (i => Matches (i, query)).Take (Math.Max (1, max)).Select (i => i.Clone ()).ToArray ();
				result = found.Length == 0 ? SecStatusCode.ItemNotFound : SecStatusCode.Success;
				return found.Length == 0 ? null : found;
			}
		}

		public static NSData QueryAsData (SecRecord query, bool wantPersistentReference, out SecStatusCode status)
		{
			var r = QueryAsRecord (query, out status);
			return r?.ValueData;
		}

		public static NSData QueryAsData (SecRecord query) => QueryAsData (query, false, out _);

		public static NSData [] QueryAsData (SecRecord query, bool wantPersistentReference, int max, out SecStatusCode status)
		{
			var r = QueryAsRecord (query, max, out status);
			return r?.Select (x => x.ValueData).ToArray ();
		}

		public static byte [] FindGenericPassword (string serviceName, string accountName)
		{
			var r = QueryAsRecord (new SecRecord (SecKind.GenericPassword) { Service = serviceName, Account = accountName }, out var status);
			return status == SecStatusCode.Success ? r.ValueData?.ToArray () : null;
		}

		public static SecStatusCode AddGenericPassword (string serviceName, string accountName, byte [] password)
			=> Add (new SecRecord (SecKind.GenericPassword) { Service = serviceName, Account = accountName, ValueData = NSData.FromArray (password) });
	}
}
