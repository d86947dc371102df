// Stand-in for the macOS host (Xamarin.Mac): NSNumber, NSDate, NSData, NSUrl, NSError.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Foundation
{
	[Register ("NSNumber", true)]
	public class NSNumber : NSObject, IComparable<NSNumber>, ICopyable
	{
		internal readonly object value; // bool, long, ulong or double

		NSNumber (object v, bool _) { value = v; }
		public NSNumber (bool value) : this ((object)value, true) { }
		public NSNumber (int value) : this ((object)(long)value, true) { }
		public NSNumber (uint value) : this ((object)(long)value, true) { }
		public NSNumber (long value) : this ((object)value, true) { }
		public NSNumber (ulong value) : this ((object)value, true) { }
		public NSNumber (short value) : this ((object)(long)value, true) { }
		public NSNumber (ushort value) : this ((object)(long)value, true) { }
		public NSNumber (byte value) : this ((object)(long)value, true) { }
		public NSNumber (sbyte value) : this ((object)(long)value, true) { }
		public NSNumber (float value) : this ((object)(double)value, true) { }
		public NSNumber (double value) : this ((object)value, true) { }
		public NSNumber (nint value) : this ((object)(long)value, true) { }
		public NSNumber (nuint value) : this ((object)(ulong)value, true) { }
		public NSNumber (nfloat value) : this ((object)(double)value, true) { }

		public static NSNumber FromBoolean (bool v) => new NSNumber (v);
		public static NSNumber FromInt32 (int v) => new NSNumber (v);
		public static NSNumber FromUInt32 (uint v) => new NSNumber (v);
		public static NSNumber FromInt64 (long v) => new NSNumber (v);
		public static NSNumber FromUInt64 (ulong v) => new NSNumber (v);
		public static NSNumber FromInt16 (short v) => new NSNumber (v);
		public static NSNumber FromByte (byte v) => new NSNumber (v);
		public static NSNumber FromFloat (float v) => new NSNumber (v);
		public static NSNumber FromDouble (double v) => new NSNumber (v);
		public static NSNumber FromNInt (nint v) => new NSNumber (v);
		public static NSNumber FromNUInt (nuint v) => new NSNumber (v);
		public static NSNumber FromNFloat (nfloat v) => new NSNumber (v);
		public static NSNumber FromObject (object v) => NSObject.FromObject (v) as NSNumber;

		internal bool IsBool => value is bool;
		internal bool IsReal => value is double;

		public bool BoolValue => value is bool b ? b : DoubleValue != 0;
		public int Int32Value => unchecked((int)Int64Value);
		public uint UInt32Value => unchecked((uint)Int64Value);
		public long Int64Value => value is bool b ? (b ? 1 : 0) : value is double d ? (long)d : value is ulong u ? unchecked((long)u) : (long)value;
		public ulong UInt64Value => value is ulong u ? u : unchecked((ulong)Int64Value);
		public short Int16Value => unchecked((short)Int64Value);
		public ushort UInt16Value => unchecked((ushort)Int64Value);
		public byte ByteValue => unchecked((byte)Int64Value);
		public sbyte SByteValue => unchecked((sbyte)Int64Value);
		public float FloatValue => (float)DoubleValue;
		public double DoubleValue => value is double d ? d : value is bool b ? (b ? 1 : 0) : value is ulong u ? u : (double)(long)value;
		public nint NIntValue => (nint)Int64Value;
		public nuint NUIntValue => (nuint)UInt64Value;
		public nfloat NFloatValue => (nfloat)DoubleValue;
		public NSDecimal NSDecimalValue => new NSDecimal ((decimal)DoubleValue);

		public string StringValue => Description;
		public override string Description => value is bool b ? (b ? "1" : "0") : value is double d ? d.ToString ("R", CultureInfo.InvariantCulture) : value.ToString ();
		public override string ToString () => Description;
		public string DescriptionWithLocale (NSLocale locale) => Description;

		public override bool IsEqual (NSObject anObject) => anObject is NSNumber n && Compare (n) == 0;
		public override bool Equals (object obj) => obj is NSNumber n && Compare (n) == 0;
		public override int GetHashCode () => DoubleValue.GetHashCode ();
		public int CompareTo (NSNumber other) => Compare (other);
		public nint Compare (NSNumber otherNumber) => (nint)(IsReal || (otherNumber?.IsReal ?? false) ? DoubleValue.CompareTo (otherNumber.DoubleValue) : Int64Value.CompareTo (otherNumber.Int64Value));
		public NSObject CopyObject () => this;

		public static implicit operator NSNumber (bool v) => new NSNumber (v);
		public static implicit operator NSNumber (int v) => new NSNumber (v);
		public static implicit operator NSNumber (long v) => new NSNumber (v);
		public static implicit operator NSNumber (double v) => new NSNumber (v);
		public static implicit operator NSNumber (float v) => new NSNumber (v);
		public static explicit operator bool (NSNumber n) => n.BoolValue;
		public static explicit operator int (NSNumber n) => n.Int32Value;
		public static explicit operator long (NSNumber n) => n.Int64Value;
		public static explicit operator double (NSNumber n) => n.DoubleValue;
		public static explicit operator float (NSNumber n) => n.FloatValue;
	}

	public struct NSDecimal
	{
		readonly decimal v;
		public NSDecimal (decimal v) { this.v = v; }
		public override string ToString () => v.ToString (CultureInfo.InvariantCulture);
		public static explicit operator decimal (NSDecimal d) => d.v;
	}

	[Register ("NSDate", true)]
	public class NSDate : NSObject, IComparable<NSDate>, ICopyable
	{
		internal static readonly DateTime ReferenceDate = new DateTime (2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		readonly double interval;

		public NSDate () { interval = (DateTime.UtcNow - ReferenceDate).TotalSeconds; }
		NSDate (double secs, bool _) { interval = secs; }

		public static NSDate Now => new NSDate ();
		public static NSDate DistantPast => new NSDate (-63114076800.0, true);
		public static NSDate DistantFuture => new NSDate (63113904000.0, true);
		public static NSDate FromTimeIntervalSinceReferenceDate (double secs) => new NSDate (secs, true);
		public static NSDate FromTimeIntervalSince1970 (double secs) => new NSDate (secs - 978307200.0, true);
		public static NSDate FromTimeIntervalSinceNow (double secs) => new NSDate ((DateTime.UtcNow - ReferenceDate).TotalSeconds + secs, true);
		public NSDate AddSeconds (double secs) => new NSDate (interval + secs, true);

		public double SecondsSinceReferenceDate => interval;
		public double SecondsSince1970 => interval + 978307200.0;
		public double SecondsSinceNow => interval - (DateTime.UtcNow - ReferenceDate).TotalSeconds;
		public double GetSecondsSince (NSDate anotherDate) => interval - anotherDate.interval;

		/// <summary>As in Xamarin.Mac: the DateTime is converted through universal time.</summary>
		public static explicit operator DateTime (NSDate d) => ReferenceDate.AddSeconds (d.interval);
		public static explicit operator NSDate (DateTime dt)
		{
			if (dt.Kind == DateTimeKind.Unspecified)
				dt = DateTime.SpecifyKind (dt, DateTimeKind.Local);
			return new NSDate ((dt.ToUniversalTime () - ReferenceDate).TotalSeconds, true);
		}

		public override bool IsEqual (NSObject anObject) => anObject is NSDate d && d.interval == interval;
		public override bool Equals (object obj) => obj is NSDate d && d.interval == interval;
		public override int GetHashCode () => interval.GetHashCode ();
		public int CompareTo (NSDate other) => interval.CompareTo (other.interval);
		public NSComparisonResult Compare (NSDate other) => (NSComparisonResult)Math.Sign (interval.CompareTo (other.interval));
		public NSDate EarlierDate (NSDate other) => other.interval < interval ? other : this;
		public NSDate LaterDate (NSDate other) => other.interval > interval ? other : this;
		public NSObject CopyObject () => this;
		public override string Description => ((DateTime)this).ToString ("yyyy-MM-dd HH:mm:ss +0000", CultureInfo.InvariantCulture);
	}

	[Register ("NSData", true)]
	public class NSData : NSObject, ICopyable, System.Collections.Generic.IEnumerable<byte>
	{
		internal byte [] bytes;

		public NSData () { bytes = new byte [0]; }
		internal NSData (byte [] b) { bytes = b ?? new byte [0]; }

		public static NSData FromArray (byte [] buffer) => new NSData ((byte [])buffer.Clone ());
		public static NSData FromString (string s) => new NSData (System.Text.Encoding.UTF8.GetBytes (s ?? throw new ArgumentNullException (nameof (s))));
		public static NSData FromString (string s, NSStringEncoding encoding) => new NSData (NSString.GetEncoding (encoding).GetBytes (s));
		public static NSData FromFile (string path) => File.Exists (path) ? new NSData (File.ReadAllBytes (path)) : null;
		public static NSData FromUrl (NSUrl url) => url?.IsFileUrl == true ? FromFile (url.Path) : null;
		public static NSData FromStream (Stream stream)
		{
			using (var ms = new MemoryStream ()) {
				stream.CopyTo (ms);
				return new NSData (ms.ToArray ());
			}
		}

		public nuint Length => (nuint)(ulong)bytes.Length;
		public byte [] ToArray () => (byte [])bytes.Clone ();
		public Stream AsStream () => new MemoryStream (bytes, false);
		public string GetBase64EncodedString (NSDataBase64EncodingOptions options) => Convert.ToBase64String (bytes);
		public bool Save (string file, bool auxiliaryFile)
		{
			try { File.WriteAllBytes (file, bytes); return true; } catch (IOException) { return false; } catch (UnauthorizedAccessException) { return false; }
		}
		public bool Save (string file, bool auxiliaryFile, out NSError error)
		{
			error = null;
			if (Save (file, auxiliaryFile))
				return true;
			error = new NSError (NSError.CocoaErrorDomain, 512);
			return false;
		}
		public byte this [nint idx] => bytes [(int)idx];
		public override bool IsEqual (NSObject anObject) => anObject is NSData d && d.bytes.SequenceEqual (bytes);
		public override bool Equals (object obj) => obj is NSData d && d.bytes.SequenceEqual (bytes);
		public override int GetHashCode () => bytes.Length;
		public NSObject CopyObject () => new NSData (bytes);
		public override string ToString () => System.Text.Encoding.UTF8.GetString (bytes);
		public override string Description => "<" + BitConverter.ToString (bytes).Replace ("-", "").ToLowerInvariant () + ">";
		public System.Collections.Generic.IEnumerator<byte> GetEnumerator () => ((System.Collections.Generic.IEnumerable<byte>)bytes).GetEnumerator ();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () => bytes.GetEnumerator ();
	}

	[Flags]
	public enum NSDataBase64EncodingOptions : ulong { None = 0, SixtyFourCharacterLineLength = 1, SeventySixCharacterLineLength = 2, EndLineWithCarriageReturn = 16, EndLineWithLineFeed = 32 }

	public class NSMutableData : NSData
	{
		public NSMutableData () { }
		public void AppendData (NSData other) => bytes = bytes.Concat (other.bytes).ToArray ();
		public void AppendBytes (byte [] b) => bytes = bytes.Concat (b).ToArray ();
	}

	[Register ("NSUrl", true)]
	public class NSUrl : NSObject, ICopyable
	{
		readonly Uri uri;
		readonly string raw;

		public NSUrl (string urlString)
		{
			raw = urlString ?? throw new ArgumentNullException (nameof (urlString));
			Uri.TryCreate (urlString, UriKind.RelativeOrAbsolute, out uri);
		}
		public NSUrl (string path, bool isDir) : this (new Uri (Path.GetFullPath (path)).AbsoluteUri + (isDir && !path.EndsWith ("/", StringComparison.Ordinal) ? "/" : "")) { }

		public static NSUrl FromString (string s) => Uri.TryCreate (s, UriKind.Absolute, out _) ? new NSUrl (s) : null;
		public static NSUrl CreateFileUrl (string path, bool isDir, NSUrl relativeToUrl) => new NSUrl (path, isDir);
		public static NSUrl CreateFileUrl (string [] pathComponents) => new NSUrl (Path.Combine (pathComponents), false);
		public static NSUrl FromFilename (string path) => new NSUrl (path, Directory.Exists (path));

		public string AbsoluteString => uri != null && uri.IsAbsoluteUri ? uri.AbsoluteUri : raw;
		public string Path => uri != null && uri.IsAbsoluteUri ? (uri.IsFile ? uri.LocalPath.TrimEnd ('/') is var p && p.Length > 0 ? p : "/" : uri.AbsolutePath) : raw;
		public string RelativePath => Path;
		public string Scheme => uri != null && uri.IsAbsoluteUri ? uri.Scheme : null;
		public string Host => uri != null && uri.IsAbsoluteUri ? uri.Host : null;
		public string Query => uri != null && uri.IsAbsoluteUri ? uri.Query.TrimStart ('?') : null;
		public string Fragment => uri != null && uri.IsAbsoluteUri ? uri.Fragment.TrimStart ('#') : null;
		public NSNumber Port => uri != null && uri.IsAbsoluteUri ? new NSNumber (uri.Port) : null;
		public bool IsFileUrl => uri != null && uri.IsAbsoluteUri && uri.IsFile;
		public string LastPathComponent => System.IO.Path.GetFileName (Path.TrimEnd ('/'));
		public string PathExtension => System.IO.Path.GetExtension (Path).TrimStart ('.');
		public NSUrl Append (string pathComponent, bool isDirectory) => new NSUrl (System.IO.Path.Combine (Path, pathComponent), isDirectory);
		public string [] PathComponents => Path.Split (new [] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		public override string Description => AbsoluteString;
		public override string ToString () => AbsoluteString;
		public override bool IsEqual (NSObject anObject) => anObject is NSUrl u && u.AbsoluteString == AbsoluteString;
		public override bool Equals (object obj) => obj is NSUrl u && u.AbsoluteString == AbsoluteString;
		public override int GetHashCode () => AbsoluteString.GetHashCode ();
		public NSObject CopyObject () => this;
		public static implicit operator NSUrl (string s) => s == null ? null : new NSUrl (s);
		public static implicit operator Uri (NSUrl u) => u?.uri;
		public static implicit operator NSUrl (Uri u) => u == null ? null : new NSUrl (u.OriginalString);
	}

	[Register ("NSError", true)]
	public class NSError : NSObject
	{
		public static readonly NSString CocoaErrorDomain = new NSString ("NSCocoaErrorDomain");
		public static readonly NSString PosixErrorDomain = new NSString ("NSPOSIXErrorDomain");
		public static readonly NSString OsStatusErrorDomain = new NSString ("NSOSStatusErrorDomain");
		public static readonly NSString MachErrorDomain = new NSString ("NSMachErrorDomain");
		public static readonly NSString LocalizedDescriptionKey = new NSString ("NSLocalizedDescription");
		public static readonly NSString FilePathErrorKey = new NSString ("NSFilePath");

		public NSError () : this (CocoaErrorDomain, 0) { }
		public NSError (NSString domain, nint code) : this (domain, code, null) { }
		public NSError (NSString domain, nint code, NSDictionary userInfo)
		{
			Domain = domain;
			Code = code;
			UserInfo = userInfo ?? new NSDictionary ();
		}

		public static NSError FromDomain (NSString domain, nint code) => new NSError (domain, code);
		public static NSError FromDomain (NSString domain, nint code, NSDictionary userInfo) => new NSError (domain, code, userInfo);

		public string Domain { get; }
		public nint Code { get; }
		public NSDictionary UserInfo { get; }
		public string LocalizedDescription => UserInfo? [LocalizedDescriptionKey]?.ToString () ?? string.Format ("The operation couldn't be completed. ({0} error {1}.)", Domain, Code);
		public string LocalizedFailureReason => LocalizedDescription;
		public override string Description => LocalizedDescription;
		public override string ToString () => LocalizedDescription;
	}

	public class NSErrorException : Exception
	{
		public NSErrorException (NSError error) : base (error?.LocalizedDescription) { Error = error; }
		public NSError Error { get; }
		public string Domain => Error?.Domain;
		public nint Code => Error?.Code ?? 0;
	}
}
