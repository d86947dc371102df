// Stand-in for the macOS host (Xamarin.Mac): NSArray, NSDictionary (with their mutable forms,
// read from and written to plist XML files) and NSIndexSet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObjCRuntime;

namespace Foundation
{
	[Register ("NSArray", true)]
	public class NSArray : NSObject, IEnumerable<NSObject>, ICopyable
	{
		internal List<NSObject> items = new List<NSObject> ();

		public NSArray () { }
		internal NSArray (IEnumerable<NSObject> objs) { items.AddRange (objs.Select (o => o ?? NSNull.Null)); }

		public nuint Count => (nuint)(ulong)items.Count;

		public virtual IntPtr ValueAt (nuint idx) => items [(int)idx].Handle;

		public T GetItem<T> (nuint index) where T : class => items [(int)index] as T;
		public NSObject this [nint idx] => items [(int)idx];

		public static NSArray FromObjects (params object [] items) => new NSArray (items.Select (o => NSObject.FromObject (o)));
		public static NSArray FromObjects (nint count, params object [] items) => FromObjects (items.Take ((int)count).ToArray ());
		public static NSArray FromNSObjects (params NSObject [] items) => new NSArray (items);
		public static NSArray FromNSObjects<T> (params T [] items) where T : NSObject => new NSArray (items);
		public static NSArray FromStrings (params string [] items) => new NSArray (items.Select (s => (NSObject)new NSString (s)));
		public static NSArray FromStrings (IReadOnlyList<string> items) => new NSArray (items.Select (s => (NSObject)new NSString (s)));
		public static NSArray From<T> (T [] items) where T : NSObject => new NSArray (items);
		public static NSArray FromFile (string path) => MacHost.Plist.ReadFile (path) as NSArray;
		public static T [] ArrayFromHandle<T> (IntPtr handle) where T : class
		{
			var a = NSObject.FromHandle (handle) as NSArray;
			return a?.items.Select (o => o as T).ToArray ();
		}
		public static T [] FromArray<T> (NSArray weakArray) where T : NSObject => weakArray?.items.Select (o => o as T).ToArray ();
		public static T [] FromArrayNative<T> (NSArray weakArray) where T : class => weakArray?.items.Select (o => o as T).ToArray ();

		public T [] ToArray<T> () where T : class, INativeObject => items.Select (o => o as T).ToArray ();
		public NSObject [] ToArray () => items.ToArray ();

		public bool Contains (NSObject anObject) => items.Any (o => o.IsEqual (anObject));
		public nuint IndexOf (NSObject obj)
		{
			int i = items.FindIndex (o => o.IsEqual (obj));
			return i < 0 ? (nuint)ulong.MaxValue : (nuint)(ulong)i;
		}

		public bool WriteToFile (string path, bool atomically) => MacHost.Plist.WriteFile (path, this);

		public NSObject CopyObject () => new NSArray (items);
		public override NSObject MutableCopy () => new NSMutableArray (items.ToArray ());
		public override string Description => "(" + string.Join (", ", items.Select (o => o?.Description)) + ")";

		public IEnumerator<NSObject> GetEnumerator () => items.ToList ().GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}

	public class NSMutableArray : NSArray
	{
		public NSMutableArray () { }
		public NSMutableArray (nuint capacity) { }
		public NSMutableArray (params NSObject [] objects) : base (objects) { }

		public void Add (NSObject obj) => items.Add (obj ?? throw new ArgumentNullException (nameof (obj), "*** -[__NSArrayM insertObject:atIndex:]: object cannot be nil"));
		public void AddObjects (params NSObject [] source) { foreach (var o in source) Add (o); }
		public void Insert (NSObject obj, nint index) => items.Insert ((int)index, obj);
		public void RemoveObject (nint index) => items.RemoveAt ((int)index);
		public void Remove (NSObject obj) => items.RemoveAll (o => o.IsEqual (obj));
		public void RemoveAllObjects () => items.Clear ();
		public void RemoveLastObject () => items.RemoveAt (items.Count - 1);
		public void ReplaceObject (nint index, NSObject withObject) => items [(int)index] = withObject;
		public new NSObject this [nuint idx] { get => items [(int)idx]; set => items [(int)idx] = value; }
	}

	public class NSMutableArray<T> : NSMutableArray, IEnumerable<T> where T : class, INativeObject
	{
		public NSMutableArray () { }
		public void Add (T obj) => base.Add (obj as NSObject);
		public new IEnumerator<T> GetEnumerator () => items.Cast<T> ().ToList ().GetEnumerator ();
		IEnumerator<T> IEnumerable<T>.GetEnumerator () => GetEnumerator ();
	}

	[Register ("NSDictionary", true)]
	public class NSDictionary : NSObject, IDictionary<NSObject, NSObject>, ICopyable
	{
		// Keys keep their insertion order, as plist files show them.
		internal readonly List<KeyValuePair<NSObject, NSObject>> entries = new List<KeyValuePair<NSObject, NSObject>> ();

		public NSDictionary () { }

		/// <summary>Reads a plist file whose root is a dictionary (initWithContentsOfFile:).</summary>
		public NSDictionary (string filename)
		{
			var root = MacHost.Plist.ReadFile (filename) as NSDictionary;
			if (root == null)
				throw new Exception ("Could not initialize an instance of the type 'Foundation.NSDictionary': the native 'initWithContentsOfFile:' method returned nil.");
			entries.AddRange (root.entries);
		}

		public NSDictionary (NSUrl url) : this (url.Path) { }

		public NSDictionary (NSDictionary other)
		{
			if (other != null)
				entries.AddRange (other.entries);
		}

		public NSDictionary (NSObject key, NSObject value) { Set (key, value); }
		public NSDictionary (object key, object value) { Set (FromObject (key), FromObject (value)); }
		public NSDictionary (NSObject first, NSObject second, params NSObject [] args) : this ((object)first, second, args) { }
		public NSDictionary (object first, object second, params object [] args)
		{
			Set (FromObject (first), FromObject (second));
			for (int i = 0; i + 1 < args.Length; i += 2)
				Set (FromObject (args [i]), FromObject (args [i + 1]));
		}

		public static NSDictionary FromFile (string path) => MacHost.Plist.ReadFile (path) as NSDictionary;
		public static NSDictionary FromUrl (NSUrl url) => FromFile (url.Path);
		public static NSDictionary FromObjectAndKey (NSObject obj, NSObject key) => new NSDictionary (key, obj);
		public static NSDictionary FromObjectsAndKeys (NSObject [] objects, NSObject [] keys)
		{
			var d = new NSDictionary ();
			for (int i = 0; i < objects.Length; i++)
				d.Set (keys [i], objects [i]);
			return d;
		}
		public static NSDictionary FromObjectsAndKeys (object [] objects, object [] keys)
		{
			var d = new NSDictionary ();
			for (int i = 0; i < objects.Length; i++)
				d.Set (FromObject (keys [i]), FromObject (objects [i]));
			return d;
		}
		public static NSDictionary FromDictionary (NSDictionary source) => new NSDictionary (source);

		internal int IndexOfKey (NSObject key) => entries.FindIndex (kv => kv.Key.IsEqual (key));

		internal void Set (NSObject key, NSObject value)
		{
			if (key == null)
				throw new ArgumentNullException (nameof (key));
			int i = IndexOfKey (key);
			var kv = new KeyValuePair<NSObject, NSObject> (key, value ?? NSNull.Null);
			if (i >= 0) entries [i] = kv; else entries.Add (kv);
		}

		internal bool RemoveKey (NSObject key)
		{
			int i = IndexOfKey (key);
			if (i < 0)
				return false;
			entries.RemoveAt (i);
			return true;
		}

		public nuint Count => (nuint)(ulong)entries.Count;
		public NSObject [] Keys => entries.Select (kv => kv.Key).ToArray ();
		public NSObject [] Values => entries.Select (kv => kv.Value).ToArray ();

		public virtual NSObject ObjectForKey (NSObject key)
		{
			int i = key == null ? -1 : IndexOfKey (key);
			return i < 0 ? null : entries [i].Value;
		}

		public NSObject [] ObjectsForKeys (NSArray keys, NSObject marker) => keys.Select (k => ObjectForKey (k) ?? marker).ToArray ();
		public NSObject [] KeysForObject (NSObject obj) => entries.Where (kv => kv.Value.IsEqual (obj)).Select (kv => kv.Key).ToArray ();

		public NSObject this [NSObject key] { get => ObjectForKey (key); set => SetItem (key, value); }
		public NSObject this [NSString key] { get => ObjectForKey (key); set => SetItem (key, value); }
		public NSObject this [string key] { get => ObjectForKey (new NSString (key)); set => SetItem (new NSString (key), value); }

		protected virtual void SetItem (NSObject key, NSObject value)
		{
			throw new NotSupportedException ("NSDictionary is immutable");
		}

		public bool ContainsKey (NSObject key) => IndexOfKey (key) >= 0;

		public bool TryGetValue (NSObject key, out NSObject value)
		{
			value = ObjectForKey (key);
			return value != null;
		}

		public override NSObject ValueForKey (NSString key) => ObjectForKey (key);

		public bool WriteToFile (string path, bool useAuxiliaryFile) => MacHost.Plist.WriteFile (path, this);
		public bool WriteToUrl (NSUrl url, bool atomically) => WriteToFile (url.Path, atomically);

		public NSObject CopyObject () => new NSDictionary (this);
		public override NSObject MutableCopy () => new NSMutableDictionary (this);
		public override string Description => "{" + string.Join ("; ", entries.Select (kv => kv.Key + " = " + kv.Value?.Description)) + "}";

		public IEnumerator<KeyValuePair<NSObject, NSObject>> GetEnumerator () => entries.ToList ().GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

		#region IDictionary
		ICollection<NSObject> IDictionary<NSObject, NSObject>.Keys => Keys;
		ICollection<NSObject> IDictionary<NSObject, NSObject>.Values => Values;
		int ICollection<KeyValuePair<NSObject, NSObject>>.Count => entries.Count;
		bool ICollection<KeyValuePair<NSObject, NSObject>>.IsReadOnly => !(this is NSMutableDictionary);
		void IDictionary<NSObject, NSObject>.Add (NSObject key, NSObject value) => SetItem (key, value);
		bool IDictionary<NSObject, NSObject>.Remove (NSObject key) => this is NSMutableDictionary ? RemoveKey (key) : throw new NotSupportedException ();
		void ICollection<KeyValuePair<NSObject, NSObject>>.Add (KeyValuePair<NSObject, NSObject> item) => SetItem (item.Key, item.Value);
		void ICollection<KeyValuePair<NSObject, NSObject>>.Clear () { if (this is NSMutableDictionary) entries.Clear (); else throw new NotSupportedException (); }
		bool ICollection<KeyValuePair<NSObject, NSObject>>.Contains (KeyValuePair<NSObject, NSObject> item) => ContainsKey (item.Key);
		void ICollection<KeyValuePair<NSObject, NSObject>>.CopyTo (KeyValuePair<NSObject, NSObject> [] array, int arrayIndex) => entries.CopyTo (array, arrayIndex);
		bool ICollection<KeyValuePair<NSObject, NSObject>>.Remove (KeyValuePair<NSObject, NSObject> item) => RemoveKey (item.Key);
		#endregion
	}

	public class NSMutableDictionary : NSDictionary
	{
		public NSMutableDictionary () { }
		public NSMutableDictionary (string fileName) : base (fileName) { }
		public NSMutableDictionary (NSUrl url) : base (url) { }
		public NSMutableDictionary (NSDictionary other) : base (other) { }
		public NSMutableDictionary (NSObject key, NSObject value) : base (key, value) { }

		public static new NSMutableDictionary FromFile (string path) => NSDictionary.FromFile (path) is NSDictionary d ? new NSMutableDictionary (d) : null;
		public static new NSMutableDictionary FromObjectAndKey (NSObject obj, NSObject key) => new NSMutableDictionary (key, obj);
		public static new NSMutableDictionary FromObjectsAndKeys (NSObject [] objects, NSObject [] keys) => new NSMutableDictionary (NSDictionary.FromObjectsAndKeys (objects, keys));
		public static new NSMutableDictionary FromObjectsAndKeys (object [] objects, object [] keys) => new NSMutableDictionary (NSDictionary.FromObjectsAndKeys (objects, keys));
		public static NSMutableDictionary FromDictionary (NSDictionary source) => new NSMutableDictionary (source);

		protected override void SetItem (NSObject key, NSObject value) => Set (key, value);

		public void Add (NSObject key, NSObject value) => Set (key, value);
		public void SetObject (NSObject obj, NSObject key) => Set (key, obj);
		public bool Remove (NSObject key) => RemoveKey (key);
		public void RemoveObjectForKey (NSObject key) => RemoveKey (key);
		public void RemoveAllObjects () => entries.Clear ();
		public void Clear () => entries.Clear ();
		public void AddEntries (NSDictionary other) { foreach (var kv in other.entries) Set (kv.Key, kv.Value); }
		public override void SetValueForKey (NSObject value, NSString key)
		{
			if (value == null) RemoveKey (key); else Set (key, value);
		}
		public void LowlevelSetObject (NSObject obj, IntPtr key) => Set (NSObject.FromHandle (key), obj);
		public void LowlevelSetObject (string str, IntPtr key) => Set (NSObject.FromHandle (key), new NSString (str));
	}

	[Register ("NSIndexSet", true)]
	public class NSIndexSet : NSObject, IEnumerable<nuint>, ICopyable
	{
		internal readonly SortedSet<ulong> set = new SortedSet<ulong> ();

		public NSIndexSet () { }
		public NSIndexSet (nuint value) { set.Add (value); }
		public NSIndexSet (nint value) { set.Add ((ulong)(long)value); }
		public NSIndexSet (int value) { set.Add ((ulong)value); }
		public NSIndexSet (uint value) { set.Add (value); }
		public NSIndexSet (NSIndexSet other) { if (other != null) set.UnionWith (other.set); }

		public static NSIndexSet FromIndex (nint idx) => new NSIndexSet (idx);
		public static NSIndexSet FromArray (nuint [] items) { var s = new NSIndexSet (); foreach (var i in items) s.set.Add (i); return s; }
		public static NSIndexSet FromArray (int [] items) { var s = new NSIndexSet (); foreach (var i in items) s.set.Add ((ulong)i); return s; }
		public static NSIndexSet FromNSRange (NSRange indexRange)
		{
			var s = new NSIndexSet ();
			for (long i = 0; i < indexRange.Length; i++)
				s.set.Add ((ulong)((long)indexRange.Location + i));
			return s;
		}

		public nuint Count => (nuint)(ulong)set.Count;
		public nuint FirstIndex => set.Count == 0 ? (nuint)ulong.MaxValue : (nuint)set.Min;
		public nuint LastIndex => set.Count == 0 ? (nuint)ulong.MaxValue : (nuint)set.Max;
		public bool Contains (nuint index) => set.Contains (index);
		public bool Contains (nint index) => index >= 0 && set.Contains ((ulong)(long)index);
		public bool Contains (NSIndexSet indexes) => indexes.set.IsSubsetOf (set);
		public nuint [] ToArray () => set.Select (i => (nuint)i).ToArray ();
		public T [] ToArray<T> () => set.Select (i => (T)Convert.ChangeType (i, typeof (T))).ToArray ();
		public HashSet<nuint> ToHashSet () => new HashSet<nuint> (set.Select (i => (nuint)i));
		public NSObject CopyObject () => new NSIndexSet (this);
		public override NSObject MutableCopy () => new NSMutableIndexSet (this);
		public override bool IsEqual (NSObject anObject) => anObject is NSIndexSet o && o.set.SetEquals (set);
		public override string Description => "[" + string.Join (", ", set) + "]";
		public IEnumerator<nuint> GetEnumerator () => set.Select (i => (nuint)i).ToList ().GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}

	public class NSMutableIndexSet : NSIndexSet
	{
		public NSMutableIndexSet () { }
		public NSMutableIndexSet (nuint index) : base (index) { }
		public NSMutableIndexSet (NSIndexSet other) : base (other) { }
		public void Add (nuint index) => set.Add (index);
		public void Add (NSIndexSet other) => set.UnionWith (other.set);
		public void Remove (nuint index) => set.Remove (index);
		public void Remove (NSIndexSet other) => set.ExceptWith (other.set);
		public void Clear () => set.Clear ();
		public void AddIndexesInRange (NSRange range) => set.UnionWith (FromNSRange (range).set);
	}

	[Register ("NSSet", true)]
	public class NSSet : NSObject, IEnumerable<NSObject>
	{
		internal readonly List<NSObject> items = new List<NSObject> ();
		public NSSet () { }
		public NSSet (params NSObject [] objs) { foreach (var o in objs) if (!Contains (o)) items.Add (o); }
		public nuint Count => (nuint)(ulong)items.Count;
		public bool Contains (NSObject o) => items.Any (x => x.IsEqual (o));
		public NSObject AnyObject => items.FirstOrDefault ();
		public T [] ToArray<T> () where T : class => items.Select (o => o as T).ToArray ();
		public IEnumerator<NSObject> GetEnumerator () => items.ToList ().GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}
}
