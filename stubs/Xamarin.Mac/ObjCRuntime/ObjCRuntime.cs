// Stand-in for the macOS host (Xamarin.Mac): selectors, and how the host sends one to a managed
// object: the method that carries [Export]/[Action] with that selector (or overrides one that does).
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Foundation;

namespace ObjCRuntime
{
	public interface INativeObject { IntPtr Handle { get; } }

	public class Selector
	{
		/// <summary>
		/// This Selector keeps only its name and compares selectors by it, with no native handle.
		/// In Xamarin.Mac, the constructor registers the name with the Objective-C runtime, and the
		/// Selector carries the resulting Handle.
		/// </summary>
		public Selector(string name) { Name = name ?? throw new ArgumentNullException(nameof(name)); }
		public string Name { get; }
		public override bool Equals(object o) => o is Selector s && s.Name == Name;
		public override int GetHashCode() => Name.GetHashCode();
		public static bool operator ==(Selector a, Selector b) => Equals(a, b);
		public static bool operator !=(Selector a, Selector b) => !Equals(a, b);
		public override string ToString() => Name;
	}

	public class ObjCException : Exception { public ObjCException(string message) : base(message) { } }

	static class Dispatch
	{
		static readonly ConcurrentDictionary<(Type, string), MethodInfo> cache = new ConcurrentDictionary<(Type, string), MethodInfo>();

		public static MethodInfo Find(Type type, string sel) => type == null || sel == null ? null : cache.GetOrAdd((type, sel), k => Lookup(k.Item1, k.Item2));

		static MethodInfo Lookup(Type type, string sel)
		{
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					// A protocol base class's own methods (a [Model]) stand for methods that are not implemented.
					if (!m.IsAbstract && !m.DeclaringType.IsDefined(typeof(ModelAttribute), false) && SelectorOf(m) == sel)
						return m;
			return null;
		}

		static string SelectorOf(MethodInfo m)
		{
			var e = m.GetCustomAttribute<ExportAttribute>(false);
			if (e != null)
				return e.Selector ?? m.Name + (e is ActionAttribute ? ":" : "");
			var b = m.GetBaseDefinition();
			return b != m ? SelectorOf(b) : null;
		}

		public static bool RespondsTo(object target, string sel) => target != null && Find(target.GetType(), sel) != null;

		public static bool TrySend(object target, string sel, out object result, params object[] args)
		{
			result = null;
			var m = target == null ? null : Find(target.GetType(), sel);
			if (m == null)
				return false;
			var ps = m.GetParameters();
			var call = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				call[i] = Convert(i < args.Length ? args[i] : null, ps[i].ParameterType);
			try {
				result = m.Invoke(target, call);
			} catch (TargetInvocationException e) when (e.InnerException != null) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		public static object Send(object target, string sel, params object[] args)
		{
			if (!TrySend(target, sel, out var r, args))
				throw new ObjCException($"-[{target?.GetType().Name ?? "nil"} {sel}]: unrecognized selector sent to instance");
			return r;
		}

		public static bool Bool(object target, string sel, bool dflt, params object[] args) => TrySend(target, sel, out var r, args) ? r is bool b && b : dflt;

		public static long Long(object target, string sel, params object[] args) => TrySend(target, sel, out var r, args) ? (long)(nint)Convert(r, typeof(nint)) : 0;

		public static object Convert(object v, Type to)
		{
			if (v == null)
				return to.IsValueType ? Activator.CreateInstance(to) : null;
			if (to.IsInstanceOfType(v))
				return v;
			double d = v is nint n ? (long)n : v is nuint u ? (ulong)u : v is nfloat f ? f : v is NSNumber num ? num.DoubleValue : v is IConvertible ? System.Convert.ToDouble(v) : 0;
			if (to == typeof(nint)) return (nint)(long)d;
			if (to == typeof(nuint)) return (nuint)(ulong)d;
			if (to == typeof(nfloat)) return (nfloat)d;
			if (to == typeof(IntPtr)) return new IntPtr((long)d);
			if (to == typeof(bool)) return d != 0;
			if (to.IsEnum) return Enum.ToObject(to, (long)d);
			if (to.IsPrimitive) return System.Convert.ChangeType(d, to);
			return NSObject.FromObject(v);
		}
	}
}
