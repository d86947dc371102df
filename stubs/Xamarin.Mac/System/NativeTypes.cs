// Stand-in for the macOS host (Xamarin.Mac): nint, nuint and nfloat, 64-bit wide.
namespace System
{
	public struct nint : IComparable<nint>, IEquatable<nint>
	{
		readonly long v;
		public nint(long v) { this.v = v; }
		public static readonly nint MaxValue = new nint(long.MaxValue), MinValue = new nint(long.MinValue);
		public static implicit operator nint(int v) => new nint(v);
		public static implicit operator nint(uint v) => new nint(v);
		public static explicit operator nint(long v) => new nint(v);
		public static explicit operator nint(ulong v) => new nint((long)v);
		public static explicit operator nint(double v) => new nint((long)v);
		public static implicit operator long(nint v) => v.v;
		public static implicit operator double(nint v) => v.v;
		public static explicit operator int(nint v) => (int)v.v;
		public static explicit operator uint(nint v) => (uint)v.v;
		public static explicit operator ulong(nint v) => (ulong)v.v;
		public static nint operator -(nint v) => new nint(-v.v);
		public static nint operator ++(nint v) => new nint(v.v + 1);
		public static nint operator --(nint v) => new nint(v.v - 1);
		public static nint operator +(nint l, nint r) => new nint(l.v + r.v);
		public static nint operator -(nint l, nint r) => new nint(l.v - r.v);
		public static nint operator *(nint l, nint r) => new nint(l.v * r.v);
		public static nint operator /(nint l, nint r) => new nint(l.v / r.v);
		public static nint operator %(nint l, nint r) => new nint(l.v % r.v);
		public static bool operator ==(nint l, nint r) => l.v == r.v;
		public static bool operator !=(nint l, nint r) => l.v != r.v;
		public static bool operator <(nint l, nint r) => l.v < r.v;
		public static bool operator >(nint l, nint r) => l.v > r.v;
		public static bool operator <=(nint l, nint r) => l.v <= r.v;
		public static bool operator >=(nint l, nint r) => l.v >= r.v;
		public int CompareTo(nint o) => v.CompareTo(o.v);
		public bool Equals(nint o) => v == o.v;
		public override bool Equals(object o) => o is nint n && n.v == v;
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}

	public struct nuint : IComparable<nuint>, IEquatable<nuint>
	{
		readonly ulong v;
		public nuint(ulong v) { this.v = v; }
		public static implicit operator nuint(uint v) => new nuint(v);
		public static explicit operator nuint(int v) => new nuint((ulong)v);
		public static explicit operator nuint(long v) => new nuint((ulong)v);
		public static explicit operator nuint(ulong v) => new nuint(v);
		public static explicit operator nuint(nint v) => new nuint((ulong)(long)v);
		public static implicit operator ulong(nuint v) => v.v;
		public static implicit operator double(nuint v) => v.v;
		public static explicit operator uint(nuint v) => (uint)v.v;
		public static explicit operator int(nuint v) => (int)v.v;
		public static explicit operator long(nuint v) => (long)v.v;
		public static explicit operator nint(nuint v) => new nint((long)v.v);
		public static nuint operator ++(nuint v) => new nuint(v.v + 1);
		public static nuint operator --(nuint v) => new nuint(v.v - 1);
		public static nuint operator +(nuint l, nuint r) => new nuint(l.v + r.v);
		public static nuint operator -(nuint l, nuint r) => new nuint(l.v - r.v);
		public static bool operator ==(nuint l, nuint r) => l.v == r.v;
		public static bool operator !=(nuint l, nuint r) => l.v != r.v;
		public static bool operator <(nuint l, nuint r) => l.v < r.v;
		public static bool operator >(nuint l, nuint r) => l.v > r.v;
		public static bool operator <=(nuint l, nuint r) => l.v <= r.v;
		public static bool operator >=(nuint l, nuint r) => l.v >= r.v;
		public int CompareTo(nuint o) => v.CompareTo(o.v);
		public bool Equals(nuint o) => v == o.v;
		public override bool Equals(object o) => o is nuint n && n.v == v;
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}

	public struct nfloat : IComparable<nfloat>, IEquatable<nfloat>
	{
		readonly double v;
		public nfloat(double v) { this.v = v; }
		public static readonly nfloat MaxValue = new nfloat(double.MaxValue);
		public static implicit operator nfloat(int v) => new nfloat(v);
		public static implicit operator nfloat(long v) => new nfloat(v);
		public static implicit operator nfloat(float v) => new nfloat(v);
		public static implicit operator nfloat(nint v) => new nfloat((long)v);
		public static explicit operator nfloat(double v) => new nfloat(v);
		public static implicit operator double(nfloat v) => v.v;
		public static explicit operator float(nfloat v) => (float)v.v;
		public static explicit operator int(nfloat v) => (int)v.v;
		public static explicit operator long(nfloat v) => (long)v.v;
		public static nfloat operator -(nfloat v) => new nfloat(-v.v);
		public static nfloat operator +(nfloat l, nfloat r) => new nfloat(l.v + r.v);
		public static nfloat operator -(nfloat l, nfloat r) => new nfloat(l.v - r.v);
		public static nfloat operator *(nfloat l, nfloat r) => new nfloat(l.v * r.v);
		public static nfloat operator /(nfloat l, nfloat r) => new nfloat(l.v / r.v);
		public static bool operator ==(nfloat l, nfloat r) => l.v == r.v;
		public static bool operator !=(nfloat l, nfloat r) => l.v != r.v;
		public static bool operator <(nfloat l, nfloat r) => l.v < r.v;
		public static bool operator >(nfloat l, nfloat r) => l.v > r.v;
		public static bool operator <=(nfloat l, nfloat r) => l.v <= r.v;
		public static bool operator >=(nfloat l, nfloat r) => l.v >= r.v;
		public int CompareTo(nfloat o) => v.CompareTo(o.v);
		public bool Equals(nfloat o) => v.Equals(o.v);
		public override bool Equals(object o) => o is nfloat n && n.v.Equals(v);
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}
}
