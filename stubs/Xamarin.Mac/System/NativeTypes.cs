// Stand-in for the macOS host (Xamarin.Mac): nfloat, 64-bit wide (nint and nuint are C#'s native integers).
namespace System
{
	public struct nfloat : IComparable<nfloat>, IEquatable<nfloat>
	{
		readonly double v;
		public nfloat(double v) { this.v = v; }
		/// <summary>
		/// MaxValue is the only constant defined here, whereas Xamarin.Mac's nfloat also has
		/// MinValue, Epsilon, NaN, PositiveInfinity and NegativeInfinity.
		/// </summary>
		public static readonly nfloat MaxValue = new nfloat(double.MaxValue);
		public static implicit operator nfloat(int v) => new nfloat(v);
		public static implicit operator nfloat(long v) => new nfloat(v);
		public static implicit operator nfloat(float v) => new nfloat(v);
		public static implicit operator nfloat(nint v) => new nfloat((long)v);
		public static explicit operator nint(nfloat v) => (nint)(long)v.v;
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
