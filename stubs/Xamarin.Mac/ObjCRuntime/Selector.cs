// Stand-in for the macOS host (Xamarin.Mac): ObjCRuntime's Selector, a message name that the host
// sends to [Export]/[Action] methods of managed objects.
using System;
using System.Collections.Concurrent;

namespace ObjCRuntime
{
	public class Selector : IEquatable<Selector>
	{
		static readonly ConcurrentDictionary<string, IntPtr> handles = new ConcurrentDictionary<string, IntPtr> ();
		static readonly ConcurrentDictionary<IntPtr, string> names = new ConcurrentDictionary<IntPtr, string> ();
		static long next = 0x5e1000;

		public Selector (string name)
		{
			Name = name ?? throw new ArgumentNullException (nameof (name));
			Handle = GetHandle (name);
		}

		public Selector (IntPtr sel)
		{
			Handle = sel;
			Name = names.TryGetValue (sel, out var n) ? n : null;
		}

		public string Name { get; }

		public IntPtr Handle { get; }

		public static IntPtr GetHandle (string name)
		{
			return handles.GetOrAdd (name, n => {
				var h = new IntPtr (System.Threading.Interlocked.Increment (ref next));
				names [h] = n;
				return h;
			});
		}

		public static Selector FromHandle (IntPtr sel) => sel == IntPtr.Zero ? null : new Selector (sel);

		public static Selector Register (IntPtr handle) => new Selector (handle);

		public bool Equals (Selector other) => other != null && other.Name == Name;
		public override bool Equals (object obj) => Equals (obj as Selector);
		public override int GetHashCode () => Name?.GetHashCode () ?? 0;
		public static bool operator == (Selector a, Selector b) => ReferenceEquals (a, b) || (!ReferenceEquals (a, null) && a.Equals (b));
		public static bool operator != (Selector a, Selector b) => !(a == b);
		public override string ToString () => Name;
	}

	/// <summary>Thrown when a selector is sent to an object that has no method for it.</summary>
	public class ObjCException : Exception
	{
		public ObjCException (string message) : base (message) { }
	}

	public static class Runtime
	{
		public static string FrameworksPath => AppDomain.CurrentDomain.BaseDirectory;
		public static string ResourcesPath => AppDomain.CurrentDomain.BaseDirectory;
		public static T GetNSObject<T> (IntPtr handle) where T : Foundation.NSObject => Foundation.NSObject.FromHandle (handle) as T;
		public static Foundation.NSObject GetNSObject (IntPtr handle) => Foundation.NSObject.FromHandle (handle);
	}
}

namespace ObjCRuntime
{
	public interface INativeObject
	{
		IntPtr Handle { get; }
	}
}
