// Stand-in for the macOS host (Xamarin.Mac): the native-width number types nint, nuint and nfloat
// of the unified API, here always 64-bit wide.
using System.Globalization;

namespace System
{
	[Serializable]
	public struct nint : IComparable, IComparable<nint>, IEquatable<nint>, IFormattable, IConvertible
	{
		readonly long v;

		public nint (int v) { this.v = v; }
		public nint (long v) { this.v = v; }

		public static readonly nint MaxValue = new nint (long.MaxValue);
		public static readonly nint MinValue = new nint (long.MinValue);
		public static readonly int Size = 8;

		public static implicit operator nint (int v) => new nint (v);
		public static implicit operator nint (uint v) => new nint (v);
		public static explicit operator nint (long v) => new nint (v);
		public static explicit operator nint (ulong v) => new nint ((long)v);
		public static explicit operator nint (double v) => new nint ((long)v);
		public static explicit operator nint (float v) => new nint ((long)v);
		public static explicit operator nint (decimal v) => new nint ((long)v);
		public static explicit operator nint (IntPtr v) => new nint (v.ToInt64 ());
		public static implicit operator long (nint v) => v.v;
		public static implicit operator double (nint v) => v.v;
		public static implicit operator float (nint v) => v.v;
		public static implicit operator decimal (nint v) => v.v;
		public static explicit operator int (nint v) => (int)v.v;
		public static explicit operator uint (nint v) => (uint)v.v;
		public static explicit operator ulong (nint v) => (ulong)v.v;
		public static explicit operator short (nint v) => (short)v.v;
		public static explicit operator byte (nint v) => (byte)v.v;
		public static explicit operator IntPtr (nint v) => new IntPtr (v.v);

		public static nint operator + (nint v) => v;
		public static nint operator - (nint v) => new nint (-v.v);
		public static nint operator ~ (nint v) => new nint (~v.v);
		public static nint operator ++ (nint v) => new nint (v.v + 1);
		public static nint operator -- (nint v) => new nint (v.v - 1);
		public static nint operator + (nint l, nint r) => new nint (l.v + r.v);
		public static nint operator - (nint l, nint r) => new nint (l.v - r.v);
		public static nint operator * (nint l, nint r) => new nint (l.v * r.v);
		public static nint operator / (nint l, nint r) => new nint (l.v / r.v);
		public static nint operator % (nint l, nint r) => new nint (l.v % r.v);
		public static nint operator & (nint l, nint r) => new nint (l.v & r.v);
		public static nint operator | (nint l, nint r) => new nint (l.v | r.v);
		public static nint operator ^ (nint l, nint r) => new nint (l.v ^ r.v);
		public static nint operator << (nint l, int r) => new nint (l.v << r);
		public static nint operator >> (nint l, int r) => new nint (l.v >> r);
		public static bool operator == (nint l, nint r) => l.v == r.v;
		public static bool operator != (nint l, nint r) => l.v != r.v;
		public static bool operator < (nint l, nint r) => l.v < r.v;
		public static bool operator > (nint l, nint r) => l.v > r.v;
		public static bool operator <= (nint l, nint r) => l.v <= r.v;
		public static bool operator >= (nint l, nint r) => l.v >= r.v;

		public int CompareTo (nint other) => v.CompareTo (other.v);
		public int CompareTo (object obj) => obj is nint n ? v.CompareTo (n.v) : 1;
		public bool Equals (nint other) => v == other.v;
		public override bool Equals (object obj) => obj is nint n && n.v == v;
		public override int GetHashCode () => v.GetHashCode ();
		public override string ToString () => v.ToString ();
		public string ToString (string format) => v.ToString (format);
		public string ToString (IFormatProvider provider) => v.ToString (provider);
		public string ToString (string format, IFormatProvider provider) => v.ToString (format, provider);
		public static nint Parse (string s) => new nint (long.Parse (s));
		public static bool TryParse (string s, out nint result) { bool ok = long.TryParse (s, out var l); result = new nint (l); return ok; }

		TypeCode IConvertible.GetTypeCode () => TypeCode.Int64;
		bool IConvertible.ToBoolean (IFormatProvider p) => v != 0;
		byte IConvertible.ToByte (IFormatProvider p) => Convert.ToByte (v);
		char IConvertible.ToChar (IFormatProvider p) => Convert.ToChar (v);
		DateTime IConvertible.ToDateTime (IFormatProvider p) => Convert.ToDateTime (v);
		decimal IConvertible.ToDecimal (IFormatProvider p) => v;
		double IConvertible.ToDouble (IFormatProvider p) => v;
		short IConvertible.ToInt16 (IFormatProvider p) => Convert.ToInt16 (v);
		int IConvertible.ToInt32 (IFormatProvider p) => Convert.ToInt32 (v);
		long IConvertible.ToInt64 (IFormatProvider p) => v;
		sbyte IConvertible.ToSByte (IFormatProvider p) => Convert.ToSByte (v);
		float IConvertible.ToSingle (IFormatProvider p) => v;
		string IConvertible.ToString (IFormatProvider p) => v.ToString (p);
		object IConvertible.ToType (Type t, IFormatProvider p) => Convert.ChangeType (v, t, p);
		ushort IConvertible.ToUInt16 (IFormatProvider p) => Convert.ToUInt16 (v);
		uint IConvertible.ToUInt32 (IFormatProvider p) => Convert.ToUInt32 (v);
		ulong IConvertible.ToUInt64 (IFormatProvider p) => Convert.ToUInt64 (v);
	}

	[Serializable]
	public struct nuint : IComparable, IComparable<nuint>, IEquatable<nuint>, IFormattable, IConvertible
	{
		readonly ulong v;

		public nuint (uint v) { this.v = v; }
		public nuint (ulong v) { this.v = v; }

		public static readonly nuint MaxValue = new nuint (ulong.MaxValue);
		public static readonly nuint MinValue = new nuint (0UL);
		public static readonly int Size = 8;

		public static implicit operator nuint (uint v) => new nuint (v);
		public static explicit operator nuint (int v) => new nuint ((ulong)v);
		public static explicit operator nuint (long v) => new nuint ((ulong)v);
		public static explicit operator nuint (ulong v) => new nuint (v);
		public static explicit operator nuint (nint v) => new nuint ((ulong)(long)v);
		public static explicit operator nuint (double v) => new nuint ((ulong)v);
		public static explicit operator nuint (UIntPtr v) => new nuint (v.ToUInt64 ());
		public static implicit operator ulong (nuint v) => v.v;
		public static implicit operator double (nuint v) => v.v;
		public static implicit operator float (nuint v) => v.v;
		public static implicit operator decimal (nuint v) => v.v;
		public static explicit operator uint (nuint v) => (uint)v.v;
		public static explicit operator int (nuint v) => (int)v.v;
		public static explicit operator long (nuint v) => (long)v.v;
		public static explicit operator nint (nuint v) => new nint ((long)v.v);
		public static explicit operator UIntPtr (nuint v) => new UIntPtr (v.v);

		public static nuint operator + (nuint v) => v;
		public static nuint operator ~ (nuint v) => new nuint (~v.v);
		public static nuint operator ++ (nuint v) => new nuint (v.v + 1);
		public static nuint operator -- (nuint v) => new nuint (v.v - 1);
		public static nuint operator + (nuint l, nuint r) => new nuint (l.v + r.v);
		public static nuint operator - (nuint l, nuint r) => new nuint (l.v - r.v);
		public static nuint operator * (nuint l, nuint r) => new nuint (l.v * r.v);
		public static nuint operator / (nuint l, nuint r) => new nuint (l.v / r.v);
		public static nuint operator % (nuint l, nuint r) => new nuint (l.v % r.v);
		public static nuint operator & (nuint l, nuint r) => new nuint (l.v & r.v);
		public static nuint operator | (nuint l, nuint r) => new nuint (l.v | r.v);
		public static nuint operator ^ (nuint l, nuint r) => new nuint (l.v ^ r.v);
		public static nuint operator << (nuint l, int r) => new nuint (l.v << r);
		public static nuint operator >> (nuint l, int r) => new nuint (l.v >> r);
		public static bool operator == (nuint l, nuint r) => l.v == r.v;
		public static bool operator != (nuint l, nuint r) => l.v != r.v;
		public static bool operator < (nuint l, nuint r) => l.v < r.v;
		public static bool operator > (nuint l, nuint r) => l.v > r.v;
		public static bool operator <= (nuint l, nuint r) => l.v <= r.v;
		public static bool operator >= (nuint l, nuint r) => l.v >= r.v;

		public int CompareTo (nuint other) => v.CompareTo (other.v);
		public int CompareTo (object obj) => obj is nuint n ? v.CompareTo (n.v) : 1;
		public bool Equals (nuint other) => v == other.v;
		public override bool Equals (object obj) => obj is nuint n && n.v == v;
		public override int GetHashCode () => v.GetHashCode ();
		public override string ToString () => v.ToString ();
		public string ToString (string format) => v.ToString (format);
		public string ToString (IFormatProvider provider) => v.ToString (provider);
		public string ToString (string format, IFormatProvider provider) => v.ToString (format, provider);

		TypeCode IConvertible.GetTypeCode () => TypeCode.UInt64;
		bool IConvertible.ToBoolean (IFormatProvider p) => v != 0;
		byte IConvertible.ToByte (IFormatProvider p) => Convert.ToByte (v);
		char IConvertible.ToChar (IFormatProvider p) => Convert.ToChar (v);
		DateTime IConvertible.ToDateTime (IFormatProvider p) => Convert.ToDateTime (v);
		decimal IConvertible.ToDecimal (IFormatProvider p) => v;
		double IConvertible.ToDouble (IFormatProvider p) => v;
		short IConvertible.ToInt16 (IFormatProvider p) => Convert.ToInt16 (v);
		int IConvertible.ToInt32 (IFormatProvider p) => Convert.ToInt32 (v);
		long IConvertible.ToInt64 (IFormatProvider p) => Convert.ToInt64 (v);
		sbyte IConvertible.ToSByte (IFormatProvider p) => Convert.ToSByte (v);
		float IConvertible.ToSingle (IFormatProvider p) => v;
		string IConvertible.ToString (IFormatProvider p) => v.ToString (p);
		object IConvertible.ToType (Type t, IFormatProvider p) => Convert.ChangeType (v, t, p);
		ushort IConvertible.ToUInt16 (IFormatProvider p) => Convert.ToUInt16 (v);
		uint IConvertible.ToUInt32 (IFormatProvider p) => Convert.ToUInt32 (v);
		ulong IConvertible.ToUInt64 (IFormatProvider p) => v;
	}

	[Serializable]
	public struct nfloat : IComparable, IComparable<nfloat>, IEquatable<nfloat>, IFormattable, IConvertible
	{
		readonly double v;

		public nfloat (float v) { this.v = v; }
		public nfloat (double v) { this.v = v; }

		public static readonly nfloat MaxValue = new nfloat (double.MaxValue);
		public static readonly nfloat MinValue = new nfloat (double.MinValue);
		public static readonly nfloat Epsilon = new nfloat (double.Epsilon);
		public static readonly nfloat NaN = new nfloat (double.NaN);
		public static readonly int Size = 8;

		public static implicit operator nfloat (int v) => new nfloat ((double)v);
		public static implicit operator nfloat (long v) => new nfloat ((double)v);
		public static implicit operator nfloat (uint v) => new nfloat ((double)v);
		public static implicit operator nfloat (float v) => new nfloat (v);
		public static implicit operator nfloat (nint v) => new nfloat ((double)(long)v);
		public static explicit operator nfloat (double v) => new nfloat (v);
		public static explicit operator nfloat (decimal v) => new nfloat ((double)v);
		public static implicit operator double (nfloat v) => v.v;
		public static explicit operator float (nfloat v) => (float)v.v;
		public static explicit operator int (nfloat v) => (int)v.v;
		public static explicit operator long (nfloat v) => (long)v.v;
		public static explicit operator uint (nfloat v) => (uint)v.v;
		public static explicit operator nint (nfloat v) => (nint)(long)v.v;
		public static explicit operator decimal (nfloat v) => (decimal)v.v;

		public static nfloat operator + (nfloat v) => v;
		public static nfloat operator - (nfloat v) => new nfloat (-v.v);
		public static nfloat operator ++ (nfloat v) => new nfloat (v.v + 1);
		public static nfloat operator -- (nfloat v) => new nfloat (v.v - 1);
		public static nfloat operator + (nfloat l, nfloat r) => new nfloat (l.v + r.v);
		public static nfloat operator - (nfloat l, nfloat r) => new nfloat (l.v - r.v);
		public static nfloat operator * (nfloat l, nfloat r) => new nfloat (l.v * r.v);
		public static nfloat operator / (nfloat l, nfloat r) => new nfloat (l.v / r.v);
		public static nfloat operator % (nfloat l, nfloat r) => new nfloat (l.v % r.v);
		public static bool operator == (nfloat l, nfloat r) => l.v == r.v;
		public static bool operator != (nfloat l, nfloat r) => l.v != r.v;
		public static bool operator < (nfloat l, nfloat r) => l.v < r.v;
		public static bool operator > (nfloat l, nfloat r) => l.v > r.v;
		public static bool operator <= (nfloat l, nfloat r) => l.v <= r.v;
		public static bool operator >= (nfloat l, nfloat r) => l.v >= r.v;

		public static bool IsNaN (nfloat f) => double.IsNaN (f.v);
		public static bool IsInfinity (nfloat f) => double.IsInfinity (f.v);
		public int CompareTo (nfloat other) => v.CompareTo (other.v);
		public int CompareTo (object obj) => obj is nfloat n ? v.CompareTo (n.v) : 1;
		public bool Equals (nfloat other) => v.Equals (other.v);
		public override bool Equals (object obj) => obj is nfloat n && n.v.Equals (v);
		public override int GetHashCode () => v.GetHashCode ();
		public override string ToString () => v.ToString (CultureInfo.CurrentCulture);
		public string ToString (string format) => v.ToString (format);
		public string ToString (IFormatProvider provider) => v.ToString (provider);
		public string ToString (string format, IFormatProvider provider) => v.ToString (format, provider);

		TypeCode IConvertible.GetTypeCode () => TypeCode.Double;
		bool IConvertible.ToBoolean (IFormatProvider p) => v != 0;
		byte IConvertible.ToByte (IFormatProvider p) => Convert.ToByte (v);
		char IConvertible.ToChar (IFormatProvider p) => Convert.ToChar (v);
		DateTime IConvertible.ToDateTime (IFormatProvider p) => Convert.ToDateTime (v);
		decimal IConvertible.ToDecimal (IFormatProvider p) => (decimal)v;
		double IConvertible.ToDouble (IFormatProvider p) => v;
		short IConvertible.ToInt16 (IFormatProvider p) => Convert.ToInt16 (v);
		int IConvertible.ToInt32 (IFormatProvider p) => Convert.ToInt32 (v);
		long IConvertible.ToInt64 (IFormatProvider p) => Convert.ToInt64 (v);
		sbyte IConvertible.ToSByte (IFormatProvider p) => Convert.ToSByte (v);
		float IConvertible.ToSingle (IFormatProvider p) => (float)v;
		string IConvertible.ToString (IFormatProvider p) => v.ToString (p);
		object IConvertible.ToType (Type t, IFormatProvider p) => Convert.ChangeType (v, t, p);
		ushort IConvertible.ToUInt16 (IFormatProvider p) => Convert.ToUInt16 (v);
		uint IConvertible.ToUInt32 (IFormatProvider p) => Convert.ToUInt32 (v);
		ulong IConvertible.ToUInt64 (IFormatProvider p) => Convert.ToUInt64 (v);
	}
}
