// Stand-in for the macOS host (Xamarin.Mac): how the host sends a selector to a managed object.
// A method answers a selector when it (or the method it overrides) carries [Export("sel")] or
// [Action("sel")]; the arguments are converted to the method's parameter types.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Foundation;

namespace ObjCRuntime
{
	internal static class Dispatch
	{
		static readonly ConcurrentDictionary<(Type, string), MethodInfo> cache = new ConcurrentDictionary<(Type, string), MethodInfo> ();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The method of target's class that answers the selector, or null.</summary>
		public static MethodInfo Find (Type type, string selector)
		{
			if (type == null || string.IsNullOrEmpty (selector))
				return null;
			return cache.GetOrAdd ((type, selector), key => Lookup (key.Item1, key.Item2));
		}

		static MethodInfo Lookup (Type type, string selector)
		{
			for (var t = type; t != null && t != typeof (object); t = t.BaseType) {
				foreach (var m in t.GetMethods (All)) {
					// A protocol base class's own methods (a [Model]) stand for methods not implemented.
					if (m.IsAbstract || m.DeclaringType.IsDefined (typeof (ModelAttribute), false))
						continue;
					if (SelectorOf (m) == selector)
						return m;
				}
			}
			// A class that implements a protocol interface answers the interface's exported members.
			foreach (var itf in type.GetInterfaces ()) {
				foreach (var im in itf.GetMethods ()) {
					if (SelectorOf (im) != selector)
						continue;
					var map = type.GetInterfaceMap (itf);
					int i = Array.IndexOf (map.InterfaceMethods, im);
					if (i >= 0 && map.TargetMethods [i] != null && !map.TargetMethods [i].IsAbstract)
						return map.TargetMethods [i];
				}
			}
			return null;
		}

		internal static string SelectorOf (MethodInfo m)
		{
			var exp = m.GetCustomAttribute<ExportAttribute> (false);
			if (exp != null && !(exp is OutletAttribute))
				return exp.Selector ?? m.Name;
			var act = m.GetCustomAttribute<ActionAttribute> (false);
			if (act != null)
				return act.Selector ?? (m.Name + ":");
			var baseDef = m.GetBaseDefinition ();
			if (baseDef != null && baseDef != m)
				return SelectorOf (baseDef);
			return null;
		}

		public static bool RespondsTo (object target, string selector) => target != null && Find (target.GetType (), selector) != null;

		/// <summary>Sends the selector; returns false when nothing answers it.</summary>
		public static bool TrySend (object target, string selector, out object result, params object [] args)
		{
			result = null;
			var m = target == null ? null : Find (target.GetType (), selector);
			if (m == null)
				return false;
			result = Invoke (target, m, args);
			return true;
		}

		public static object Send (object target, string selector, params object [] args)
		{
			if (!TrySend (target, selector, out var result, args))
				throw new ObjCException (string.Format ("-[{0} {1}]: unrecognized selector sent to instance", target?.GetType ().Name ?? "nil", selector));
			return result;
		}

		public static object Invoke (object target, MethodInfo m, object [] args)
		{
			var ps = m.GetParameters ();
			var call = new object [ps.Length];
			for (int i = 0; i < ps.Length; i++)
				call [i] = Convert (i < args.Length ? args [i] : null, ps [i].ParameterType);
			try {
				return m.Invoke (target, call);
			} catch (TargetInvocationException e) when (e.InnerException != null) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}

		public static object Convert (object value, Type to)
		{
			if (to.IsByRef)
				to = to.GetElementType ();
			if (value == null)
				return to.IsValueType ? Activator.CreateInstance (to) : null;
			if (to.IsInstanceOfType (value))
				return value;
			if (to == typeof (nint))
				return (nint)ToLong (value);
			if (to == typeof (nuint))
				return (nuint)(ulong)ToLong (value);
			if (to == typeof (nfloat))
				return (nfloat)ToDouble (value);
			if (to == typeof (IntPtr))
				return new IntPtr (ToLong (value));
			if (to == typeof (bool))
				return value is bool b ? b : ToLong (value) != 0;
			if (to.IsEnum)
				return Enum.ToObject (to, ToLong (value));
			if (to == typeof (string))
				return value.ToString ();
			if (to.IsPrimitive || to == typeof (decimal))
				return System.Convert.ChangeType (value is nint || value is nuint || value is nfloat ? (object)ToDouble (value) : value, to);
			if (to.IsAssignableFrom (typeof (NSObject)) || typeof (NSObject).IsAssignableFrom (to)) {
				var ns = NSObject.FromObject (value);
				if (to.IsInstanceOfType (ns))
					return ns;
			}
			throw new InvalidCastException (string.Format ("cannot pass {0} as {1}", value.GetType ().Name, to.Name));
		}

		static long ToLong (object v)
		{
			switch (v) {
			case nint n: return n;
			case nuint u: return (long)u;
			case nfloat f: return (long)(double)f;
			case bool b: return b ? 1 : 0;
			case Enum e: return System.Convert.ToInt64 (e);
			case NSNumber num: return num.Int64Value;
			default: return System.Convert.ToInt64 (v);
			}
		}

		static double ToDouble (object v)
		{
			switch (v) {
			case nint n: return n;
			case nuint u: return u;
			case nfloat f: return f;
			case NSNumber num: return num.DoubleValue;
			default: return System.Convert.ToDouble (v);
			}
		}
	}
}
