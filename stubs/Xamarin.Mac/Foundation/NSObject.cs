// Stand-in for the macOS host (Xamarin.Mac): NSObject, the root of every host object. It has a
// handle (a unique number here), answers selectors through [Export]/[Action] methods, performs
// selectors later on the main loop, and decodes itself from a .xib element when the nib loader
// creates it (the host's initWithCoder:).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ObjCRuntime;
using MacHost;

namespace Foundation
{
	public sealed class NSObjectFlag
	{
		public static readonly NSObjectFlag Empty = null;
		NSObjectFlag () { }
	}

	[Register ("NSObject", true)]
	public class NSObject : INativeObject, IDisposable, IEquatable<NSObject>
	{
		static long nextHandle = 0x10000;
		static readonly ConcurrentDictionary<IntPtr, WeakReference<NSObject>> live = new ConcurrentDictionary<IntPtr, WeakReference<NSObject>> ();

		IntPtr handle;
		bool disposed;

		public NSObject () { Init (null); }
		public NSObject (NSObjectFlag x) { Init (null); }
		public NSObject (IntPtr handle) { Init (null); }
		public NSObject (IntPtr handle, bool alloced) { Init (null); }
		[Export ("initWithCoder:")]
		public NSObject (NSCoder coder) { Init (coder as NibCoder); }

		void Init (NibCoder coder)
		{
			handle = new IntPtr (Interlocked.Increment (ref nextHandle));
			live [handle] = new WeakReference<NSObject> (this);
			coder = coder ?? NibCoder.TakePending (this);
			if (coder != null) {
				coder.Created (this);
				DecodeNib (coder);
			}
		}

		/// <summary>Reads this object's settings from its .xib element (the host's initWithCoder:).</summary>
		internal virtual void DecodeNib (NibCoder coder) { }

		public IntPtr Handle => handle;

		public static NSObject FromHandle (IntPtr handle)
		{
			return handle != IntPtr.Zero && live.TryGetValue (handle, out var w) && w.TryGetTarget (out var o) ? o : null;
		}

		internal bool IsDisposed => disposed;

		public virtual void AwakeFromNib () { }

		public virtual string Description => GetType ().Name;

		public virtual string DebugDescription => Description;

		public override string ToString () => Description;

		public virtual bool IsEqual (NSObject anObject) => ReferenceEquals (this, anObject);

		public override bool Equals (object obj) => obj is NSObject o ? IsEqual (o) : false;

		public bool Equals (NSObject obj) => obj != null && IsEqual (obj);

		public override int GetHashCode () => base.GetHashCode ();

		public virtual nuint GetNativeHash () => (nuint)(ulong)GetHashCode ();

		public virtual NSObject Copy () => this is ICopyable c ? c.CopyObject () : (NSObject)MemberwiseClone ();

		public virtual NSObject MutableCopy () => Copy ();

		public virtual NSObject Retain () => this;
		public virtual void Release () { }
		public virtual NSObject Autorelease () => this;
		public nuint RetainCount => 1;

		public virtual bool RespondsToSelector (Selector sel) => sel != null && Dispatch.RespondsTo (this, sel.Name);

		public virtual bool IsKindOfClass (Class aClass) => aClass?.Type != null && aClass.Type.IsInstanceOfType (this);

		public Class Class => new Class (GetType ());

		public virtual bool ConformsToProtocol (IntPtr protocol) => false;

		#region Key-value coding
		public virtual NSObject ValueForKey (NSString key)
		{
			var p = GetType ().GetProperty (key?.ToString () ?? "", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase);
			return p == null ? null : FromObject (p.GetValue (this));
		}

		public virtual void SetValueForKey (NSObject value, NSString key)
		{
			var p = GetType ().GetProperty (key?.ToString () ?? "", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase);
			if (p == null || !p.CanWrite)
				throw new ObjCException (string.Format ("[<{0}> setValue:forUndefinedKey:]: this class is not key value coding-compliant for the key {1}.", GetType ().Name, key));
			p.SetValue (this, Dispatch.Convert (value is NSString s && p.PropertyType == typeof (string) ? (object)s.ToString () : value, p.PropertyType));
		}

		public virtual NSObject ValueForKeyPath (NSString keyPath)
		{
			NSObject o = this;
			foreach (var part in keyPath.ToString ().Split ('.')) {
				if (o == null)
					return null;
				o = o.ValueForKey (new NSString (part));
			}
			return o;
		}

		public virtual void WillChangeValue (string forKey) { }
		public virtual void DidChangeValue (string forKey) { }
		#endregion

		#region Performing selectors
		public virtual NSObject PerformSelector (Selector aSelector)
		{
			return FromObject (Dispatch.Send (this, aSelector.Name));
		}

		public virtual NSObject PerformSelector (Selector aSelector, NSObject anObject)
		{
			return FromObject (Dispatch.Send (this, aSelector.Name, anObject));
		}

		public virtual NSObject PerformSelector (Selector aSelector, NSObject object1, NSObject object2)
		{
			return FromObject (Dispatch.Send (this, aSelector.Name, object1, object2));
		}

		/// <summary>Sends the selector on the main loop after the delay (seconds).</summary>
		public virtual void PerformSelector (Selector selector, NSObject withObject, double afterDelay)
		{
			var target = this;
			MainLoop.AddTimer (afterDelay, () => SendLater (target, selector.Name, withObject), this, selector.Name, withObject);
		}

		public virtual void PerformSelector (Selector selector, NSObject withObject, double afterDelay, NSString [] nsRunLoopModes)
		{
			PerformSelector (selector, withObject, afterDelay);
		}

		public virtual void PerformSelector (Selector sel, NSThread onThread, NSObject withObject, bool waitUntilDone)
		{
			InvokeOnMainThread (sel, withObject, waitUntilDone);
		}

		static void SendLater (NSObject target, string sel, NSObject arg)
		{
			if (!Dispatch.TrySend (target, sel, out _, arg))
				HostConsole.Warn ("-[{0} {1}]: unrecognized selector sent to instance (performSelector:withObject:afterDelay:)", target.GetType ().Name, sel);
		}

		public static void CancelPreviousPerformRequest (NSObject aTarget)
		{
			MainLoop.CancelTimers (aTarget, null, null, false);
		}

		public static void CancelPreviousPerformRequest (NSObject aTarget, Selector selector, NSObject argument)
		{
			MainLoop.CancelTimers (aTarget, selector?.Name, argument, true);
		}

		public void InvokeOnMainThread (Selector sel, NSObject obj)
		{
			InvokeOnMainThread (sel, obj, true);
		}

		void InvokeOnMainThread (Selector sel, NSObject obj, bool wait)
		{
			var target = this;
			if (wait)
				MainLoop.Send (() => Dispatch.Send (target, sel.Name, obj));
			else
				MainLoop.Post (() => Dispatch.Send (target, sel.Name, obj));
		}

		public void BeginInvokeOnMainThread (Selector sel, NSObject obj)
		{
			InvokeOnMainThread (sel, obj, false);
		}

		public void InvokeOnMainThread (Action action) => MainLoop.Send (action);

		public void BeginInvokeOnMainThread (Action action) => MainLoop.Post (action);

		public static void InvokeInBackground (Action action) => ThreadPool.QueueUserWorkItem (_ => action ());

		public virtual void PerformSelectorOnMainThread (Selector sel, NSObject arg, bool waitUntilDone) => InvokeOnMainThread (sel, arg, waitUntilDone);
		#endregion

		#region Conversions
		/// <summary>Wraps a managed value in the host object that stands for it.</summary>
		public static NSObject FromObject (object obj)
		{
			switch (obj) {
			case null: return null;
			case NSObject o: return o;
			case string s: return new NSString (s);
			case bool b: return NSNumber.FromBoolean (b);
			case int i: return NSNumber.FromInt32 (i);
			case long l: return NSNumber.FromInt64 (l);
			case uint ui: return NSNumber.FromUInt32 (ui);
			case ulong ul: return NSNumber.FromUInt64 (ul);
			case short sh: return NSNumber.FromInt32 (sh);
			case byte by: return NSNumber.FromInt32 (by);
			case float f: return NSNumber.FromFloat (f);
			case double d: return NSNumber.FromDouble (d);
			case decimal m: return NSNumber.FromDouble ((double)m);
			case nint n: return NSNumber.FromNInt (n);
			case nuint nu: return NSNumber.FromNUInt (nu);
			case nfloat nf: return NSNumber.FromNFloat (nf);
			case DateTime dt: return (NSDate)dt;
			case byte [] data: return NSData.FromArray (data);
			case Enum e: return NSNumber.FromInt64 (Convert.ToInt64 (e));
			case System.Collections.IDictionary dict: {
					var d = new NSMutableDictionary ();
					foreach (System.Collections.DictionaryEntry kv in dict)
						d [FromObject (kv.Key)] = FromObject (kv.Value);
					return d;
				}
			case System.Collections.IEnumerable en: {
					var a = new NSMutableArray ();
					foreach (var x in en)
						a.Add (FromObject (x) ?? NSNull.Null);
					return a;
				}
			default: return new NSString (obj.ToString ());
			}
		}
		#endregion

		#region Disposing
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (disposed)
				return;
			disposed = true;
			live.TryRemove (handle, out _);
			handle = IntPtr.Zero;
		}
		#endregion

		public virtual void AddObserver (NSObject observer, NSString keyPath, NSKeyValueObservingOptions options, IntPtr context) { }
		public virtual void RemoveObserver (NSObject observer, NSString keyPath) { }
	}

	/// <summary>Host objects that copy themselves (NSCopying).</summary>
	internal interface ICopyable
	{
		NSObject CopyObject ();
	}

	[Flags]
	public enum NSKeyValueObservingOptions : ulong { New = 1, Old = 2, OldNew = 3, Initial = 4, Prior = 8 }

	public class Class
	{
		public Class (Type type) { Type = type; }
		public Class (string name) { Type = NibClasses.Resolve (name); Name = name; }
		internal Type Type { get; }
		public string Name { get; } 
		public IntPtr Handle => IntPtr.Zero;
	}

	public sealed class NSZone
	{
		public static readonly NSZone Default = new NSZone ();
		NSZone () { }
	}

	/// <summary>The host's coder; the nib loader hands one to initWithCoder: constructors.</summary>
	public class NSCoder : NSObject
	{
		public NSCoder () { }
		public NSCoder (NSObjectFlag x) : base (x) { }
		public NSCoder (IntPtr handle) : base (handle) { }
		public virtual bool ContainsKey (string key) => false;
		public virtual NSObject DecodeObject (string key) => null;
		public virtual bool DecodeBool (string key) => false;
		public virtual int DecodeInt (string key) => 0;
		public virtual double DecodeDouble (string key) => 0;
		public virtual void Encode (NSObject val, string key) { }
		public virtual void Encode (bool val, string key) { }
		public virtual void Encode (int val, string key) { }
		public virtual void Encode (double val, string key) { }
	}

	public class NSAutoreleasePool : NSObject
	{
		public NSAutoreleasePool () { }
	}

	public sealed class NSNull : NSObject
	{
		public static readonly NSNull Null = new NSNull ();
		NSNull () { }
		public override string Description => "<null>";
	}
}
