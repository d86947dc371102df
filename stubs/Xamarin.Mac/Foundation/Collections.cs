// Stand-in for the macOS host (Xamarin.Mac): arrays, dictionaries (read from and written to plist
// XML files) and index sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
	public class NSArray : NSObject, IEnumerable<NSObject>
	{
		internal readonly List<NSObject> items = new List<NSObject>();
		public nuint Count => (nuint)items.Count;
		public T GetItem<T>(nuint i) where T : class => items[(int)i] as T;
		public static NSArray FromStrings(params string[] s) { var a = new NSArray(); a.items.AddRange(s.Select(x => new NSString(x))); return a; }
		/// <summary>
		/// Enumerates a copy, so changing the array while looping goes unnoticed; Foundation throws
		/// on mutation during enumeration.
		/// </summary>
		public IEnumerator<NSObject> GetEnumerator() => items.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class NSMutableArray : NSArray
	{
		public void Add(NSObject o) => items.Add(o ?? throw new ArgumentNullException(nameof(o)));
	}

	public class NSDictionary : NSObject, IEnumerable<KeyValuePair<NSObject, NSObject>>
	{
		internal readonly List<KeyValuePair<NSObject, NSObject>> entries = new List<KeyValuePair<NSObject, NSObject>>();
		public NSDictionary() { }
		public NSDictionary(NSDictionary other) { entries.AddRange(other.entries); }
		// initWithContentsOfFile: a missing or unreadable plist fails as in Xamarin.Mac.
		public NSDictionary(string path)
		{
			if (!(MacHost.Plist.ReadFile(path) is NSDictionary d))
				throw new Exception("Could not initialize an instance of the type 'Foundation.NSDictionary': the native 'initWithContentsOfFile:' method returned nil.");
			entries.AddRange(d.entries);
		}
		public nuint Count => (nuint)entries.Count;
		public NSObject[] Keys => entries.Select(e => e.Key).ToArray();
		public NSObject[] Values => entries.Select(e => e.Value).ToArray();
		public NSObject ObjectForKey(NSObject key) => entries.FirstOrDefault(e => Equals(e.Key, key)).Value;
		public bool ContainsKey(NSObject key) => ObjectForKey(key) != null;
		public bool TryGetValue(NSObject key, out NSObject value) => (value = ObjectForKey(key)) != null;
		public NSObject this[NSObject key] { get => ObjectForKey(key); set => Set(key, value); }
		public NSObject this[string key] { get => ObjectForKey(new NSString(key)); set => Set(new NSString(key), value); }
		internal void Set(NSObject key, NSObject value)
		{
			if (!(this is NSMutableDictionary)) throw new NotSupportedException("NSDictionary is immutable");
			entries.RemoveAll(e => Equals(e.Key, key));
			if (value != null) entries.Add(new KeyValuePair<NSObject, NSObject>(key, value));
		}
		public override NSObject ValueForKey(NSString key) => ObjectForKey(key);
		/// <summary>
		/// The atomically flag is ignored here.
		/// </summary>
		public bool WriteToFile(string path, bool atomically) => MacHost.Plist.WriteFile(path, this);
		public IEnumerator<KeyValuePair<NSObject, NSObject>> GetEnumerator() => entries.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class NSMutableDictionary : NSDictionary
	{
		public NSMutableDictionary() { }
		public NSMutableDictionary(NSDictionary other) : base(other) { }
		public NSMutableDictionary(string path) : base(path) { }
		public void Add(NSObject key, NSObject value) => Set(key, value);
		public void Remove(NSObject key) => Set(key, null);
		public override void SetValueForKey(NSObject value, NSString key) => Set(key, value);
	}

	public class NSIndexSet : NSObject, IEnumerable<nuint>
	{
		internal readonly SortedSet<long> set = new SortedSet<long>();
		public NSIndexSet() { }
		public NSIndexSet(nint i) { set.Add(i); }
		public NSIndexSet(int i) { set.Add(i); }
		public static NSIndexSet FromIndex(nint i) => new NSIndexSet(i);
		public static NSIndexSet FromNSRange(NSRange r) { var s = new NSIndexSet(); for (long i = 0; i < r.Length; i++) s.set.Add(r.Location + i); return s; }
		public nuint Count => (nuint)set.Count;
		public bool Contains(nint i) => set.Contains(i);
		public nuint[] ToArray() => set.Select(i => (nuint)i).ToArray();
		public IEnumerator<nuint> GetEnumerator() => ((IEnumerable<nuint>)ToArray()).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class NSMutableIndexSet : NSIndexSet
	{
		public void Add(nuint i) => set.Add((long)i);
	}
}
