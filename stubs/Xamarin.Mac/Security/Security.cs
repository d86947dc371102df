// Stand-in for the macOS host (Xamarin.Mac): the user's keychain, kept in
// $HOME/Library/Keychains/login.keychain.plist (mode 600) with the real keychain's rules: a query
// finds the items of its class whose attributes equal every attribute the query sets; Add fails
// with DuplicateItem when an item with the same primary key (account and service) exists.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using MacHost;

namespace Security
{
	public enum SecKind { InternetPassword, GenericPassword, Certificate, Key, Identity }
	/// <summary>
	/// Only four codes are defined here, whereas Xamarin.Mac's SecStatusCode lists many more
	/// OSStatus results. These four carry the same values as the real ones.
	/// </summary>
	public enum SecStatusCode { Success = 0, Param = -50, DuplicateItem = -25299, ItemNotFound = -25300 }

	/// <summary>
	/// This SecRecord exposes only Service, Account, Label, ApplicationLabel, Server and ValueData.
	/// Xamarin.Mac's SecRecord also has many other keychain attributes, such as Description,
	/// Comment and AccessGroup.
	/// </summary>
	public class SecRecord
	{
		internal readonly Dictionary<string, NSObject> attrs = new Dictionary<string, NSObject>();
		public SecRecord(SecKind kind) { Kind = kind; }
		public SecKind Kind { get; }
		string Get(string k) => attrs.TryGetValue(k, out var v) ? v.ToString() : null;
		void Set(string k, NSObject v) { if (v == null) attrs.Remove(k); else attrs[k] = v; }
		public string Service { get => Get("svce"); set => Set("svce", (NSString)value); }
		public string Account { get => Get("acct"); set => Set("acct", (NSString)value); }
		public string Label { get => Get("labl"); set => Set("labl", (NSString)value); }
		public string ApplicationLabel { get => Get("klbl"); set => Set("klbl", (NSString)value); }
		public string Server { get => Get("srvr"); set => Set("srvr", (NSString)value); }
		public NSData ValueData { get => attrs.TryGetValue("v_Data", out var v) ? v as NSData : null; set => Set("v_Data", value); }
		internal bool Matches(SecRecord query) => Kind == query.Kind && query.attrs.All(q => q.Key == "v_Data" || (attrs.TryGetValue(q.Key, out var v) && v.Equals(q.Value)));
		internal bool SameKey(SecRecord o) => Kind == o.Kind && new[] { "acct", "svce", "srvr" }.All(k => Equals(Get(k), o.Get(k)));
	}

	public static class SecKeyChain
	{
		static readonly object gate = new object();
		static string FilePath => Path.Combine(HostPaths.Library, "Keychains", "login.keychain.plist");

		static List<SecRecord> Load()
		{
			var list = new List<SecRecord>();
			if (Plist.ReadFile(FilePath) is NSArray items)
				foreach (var d in items.OfType<NSDictionary>()) {
					var r = new SecRecord((SecKind)(int)((NSNumber)d["class"]).Int64Value);
					foreach (var kv in d.Where(kv => kv.Key.ToString() != "class"))
						r.attrs[kv.Key.ToString()] = kv.Value;
					list.Add(r);
				}
			return list;
		}

		static void Save(List<SecRecord> items)
		{
			var a = new NSMutableArray();
			foreach (var r in items) {
				var d = new NSMutableDictionary();
				d["class"] = new NSNumber((int)r.Kind);
				foreach (var kv in r.attrs)
					d[kv.Key] = kv.Value;
				a.Add(d);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			Plist.WriteFile(FilePath, a);
			Mono.Unix.Native.Syscall.chmod(FilePath, Mono.Unix.Native.FilePermissions.S_IRUSR | Mono.Unix.Native.FilePermissions.S_IWUSR);
		}

		public static SecStatusCode Add(SecRecord record)
		{
			lock (gate) {
				var items = Load();
				if (items.Any(i => i.SameKey(record)))
					return SecStatusCode.DuplicateItem;
				var copy = new SecRecord(record.Kind);
				foreach (var kv in record.attrs) copy.attrs[kv.Key] = kv.Value;
				items.Add(copy);
				Save(items);
				return SecStatusCode.Success;
			}
		}

		public static SecStatusCode Update(SecRecord query, SecRecord attributes)
		{
			lock (gate) {
				var items = Load();
				var found = items.Where(i => i.Matches(query)).ToList();
				foreach (var i in found)
					foreach (var kv in attributes.attrs) i.attrs[kv.Key] = kv.Value;
				if (found.Count > 0) Save(items);
				return found.Count > 0 ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
			}
		}

		public static SecStatusCode Remove(SecRecord query)
		{
			lock (gate) {
				var items = Load();
				var n = items.RemoveAll(i => i.Matches(query));
				if (n > 0) Save(items);
				return n > 0 ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
			}
		}

		public static SecRecord QueryAsRecord(SecRecord query, out SecStatusCode result)
		{
			lock (gate) {
				var r = Load().FirstOrDefault(i => i.Matches(query));
				result = r == null ? SecStatusCode.ItemNotFound : SecStatusCode.Success;
				return r;
			}
		}
	}
}
