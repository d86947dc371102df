// Stand-in for the macOS host (Xamarin.Mac): NSObject and the attributes that name classes,
// selectors and outlets. An object made by the nib loader decodes its .xib element in its
// constructor (the host's initWithCoder:).
using System;
using System.Collections;
using System.Threading;
using MacHost;
using ObjCRuntime;

namespace Foundation
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; set; }
	}
	public sealed class OutletAttribute : ExportAttribute { public OutletAttribute() { } public OutletAttribute(string name) : base(name) { } }
	public sealed class ActionAttribute : ExportAttribute { public ActionAttribute() { } public ActionAttribute(string selector) : base(selector) { } }
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ConnectAttribute : Attribute { public ConnectAttribute() { } public ConnectAttribute(string name) { Name = name; } public string Name { get; } }
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute() { }
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, bool isWrapper) { Name = name; }
		public string Name { get; set; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ModelAttribute : Attribute { }

	public sealed class NSObjectFlag { public static readonly NSObjectFlag Empty = null; NSObjectFlag() { } }
	public sealed class NSZone { }

	public class NSObject : INativeObject, IDisposable
	{
		static long nextHandle;
		IntPtr handle;

		public NSObject() { Init(null); }
		public NSObject(NSObjectFlag x) { Init(null); }
		public NSObject(IntPtr handle) { Init(null); }
		public NSObject(IntPtr handle, bool alloced) { Init(null); }
		public NSObject(NSCoder coder) { Init(coder as NibCoder); }

		void Init(NibCoder coder)
		{
			// The handle is a counter counting up from one, not a native object pointer.
			handle = new IntPtr(Interlocked.Increment(ref nextHandle));
			if (coder != null) NibCoder.ClearPending(coder); else coder = NibCoder.TakePending(this);
			if (coder != null) {
				coder.Created(this);
				DecodeNib(coder);
			}
		}

		internal virtual void DecodeNib(NibCoder c) { }
		public IntPtr Handle => handle;
		internal bool IsDisposed => handle == IntPtr.Zero;
		public virtual void AwakeFromNib() { }
		public virtual string Description => GetType().Name;
		public override string ToString() => Description;
		/// <summary>
		/// Makes a shallow field copy of any object; Foundation's copy raises unless the class
		/// adopts NSCopying.
		/// </summary>
		public virtual NSObject Copy() => (NSObject)MemberwiseClone();

		public virtual void SetValueForKey(NSObject value, NSString key)
		{
			// Looks up the C# property by the key's own name, not by exported selector names as
			// Objective-C key-value coding does.
			var p = GetType().GetProperty(key.ToString());
			if (p == null || !p.CanWrite)
				throw new ObjCException($"[<{GetType().Name}> setValue:forUndefinedKey:]: not key value coding-compliant for the key {key}.");
			p.SetValue(this, p.PropertyType == typeof(string) ? value?.ToString() : Dispatch.Convert(value, p.PropertyType));
		}

		public virtual NSObject ValueForKey(NSString key) => FromObject(GetType().GetProperty(key.ToString())?.GetValue(this));

		public NSObject PerformSelector(Selector sel, NSObject arg) => FromObject(Dispatch.Send(this, sel.Name, arg));

		public virtual void PerformSelector(Selector sel, NSObject arg, double delay)
		{
			MainLoop.AddTimer(delay, () => {
				if (!Dispatch.TrySend(this, sel.Name, out _, arg))
					HostConsole.Warn("-[{0} {1}]: unrecognized selector sent to instance (performSelector:afterDelay:)", GetType().Name, sel.Name);
			}, this);
		}

		public static void CancelPreviousPerformRequest(NSObject aTarget) => MainLoop.CancelTimers(aTarget);
		public void InvokeOnMainThread(Action action) => MainLoop.Send(action);
		public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);
		public void InvokeOnMainThread(Selector sel, NSObject obj) => MainLoop.Send(() => Dispatch.Send(this, sel.Name, obj));
		public void BeginInvokeOnMainThread(Selector sel, NSObject obj) => MainLoop.Post(() => Dispatch.Send(this, sel.Name, obj));

		public static NSObject FromObject(object o)
		{
			switch (o) {
			case null: return null;
			case NSObject x: return x;
			case string s: return new NSString(s);
			case bool b: return new NSNumber(b);
			case float f: return new NSNumber(f);
			case double d: return new NSNumber(d);
			case nfloat nf: return new NSNumber((double)nf);
			case DateTime dt: return (NSDate)dt;
			case byte[] data: return NSData.FromArray(data);
			case IDictionary dict: { var r = new NSMutableDictionary(); foreach (DictionaryEntry kv in dict) r[FromObject(kv.Key)] = FromObject(kv.Value); return r; }
			case IEnumerable e: { var r = new NSMutableArray(); foreach (var x in e) r.Add(FromObject(x)); return r; }
			case IConvertible c when !(o is char): return new NSNumber(Convert.ToInt64(c));
			case nint n: return new NSNumber((long)n);
			case nuint u: return new NSNumber((long)u);
			default: return new NSString(o.ToString());
			}
		}

		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		/// <summary>
		/// Only clears the handle, which IsDisposed reads; no native object is released.
		/// </summary>
		protected virtual void Dispose(bool disposing) { handle = IntPtr.Zero; }
	}

	public class NSCoder : NSObject { }
	public class NSAutoreleasePool : NSObject { }
}
