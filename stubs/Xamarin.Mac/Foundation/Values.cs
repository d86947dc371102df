// Stand-in for the macOS host (Xamarin.Mac): strings, attributed strings, numbers, dates, data,
// URLs and errors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Foundation
{
	public enum NSStringEncoding : ulong { ASCIIStringEncoding = 1, UTF8 = 4, Unicode = 10 }

	public struct NSRange
	{
		public nint Location, Length;
		public NSRange(nint start, nint len) { Location = start; Length = len; }
		public NSRange(int start, int len) { Location = start; Length = len; }
	}

	public class NSString : NSObject
	{
		public static readonly NSString Empty = new NSString("");
		readonly string value;
		public NSString() { value = ""; }
		public NSString(string str) { value = str ?? throw new ArgumentNullException(nameof(str)); }
		public static implicit operator string(NSString s) => s?.value;
		public static explicit operator NSString(string s) => s == null ? null : new NSString(s);
		public override string ToString() => value;
		public override string Description => value;
		public nint Length => value.Length;
		public override bool Equals(object o) => o is NSString s && s.value == value;
		public override int GetHashCode() => value.GetHashCode();
		public static NSString FromData(NSData data, NSStringEncoding encoding)
		{
			try { return data == null ? null : new NSString(Enc(encoding).GetString(data.bytes)); } catch (DecoderFallbackException) { return null; }
		}
		internal static Encoding Enc(NSStringEncoding e) => e == NSStringEncoding.Unicode ? Encoding.Unicode : e == NSStringEncoding.ASCIIStringEncoding ? Encoding.ASCII : new UTF8Encoding(false, true);
	}

	public class NSAttributedString : NSObject
	{
		internal string text;
		internal List<(int Start, int Length, string Key, NSObject Value)> runs = new List<(int, int, string, NSObject)>();
		public NSAttributedString() : this("") { }
		public NSAttributedString(string str) { text = str ?? ""; }
		public NSAttributedString(NSAttributedString other) { text = other.text; runs.AddRange(other.runs); }
		public string Value => text;
		public nint Length => text.Length;
		public override string Description => text;
		public override string ToString() => text;
		public NSObject GetAttribute(string name, nint location, out NSRange range)
		{
			// Where runs for the same name overlap, the first one added wins here. In Foundation a
			// later addAttribute overrides the earlier value.
			foreach (var r in runs)
				if (r.Key == name && location >= r.Start && location < r.Start + r.Length) {
					range = new NSRange(r.Start, r.Length);
					return r.Value;
				}
			range = new NSRange(0, 0);
			return null;
		}
		/// <summary>The HTML's text, with its &lt;a href&gt; links as NSLink ranges.</summary>
		public static NSAttributedString CreateWithHTML(NSData data, out NSDictionary docAttributes)
		{
			// This is always empty in this stub, while the AppKit HTML importer fills in the
			// document's attributes.
			docAttributes = new NSDictionary();
			return MacHost.Html.ToAttributed(data);
		}
	}

	public class NSMutableAttributedString : NSAttributedString
	{
		public NSMutableAttributedString() { }
		public NSMutableAttributedString(string str) : base(str) { }
		public NSMutableAttributedString(NSAttributedString other) : base(other) { }
		public void AddAttribute(NSString name, NSObject value, NSRange range) => runs.Add(((int)range.Location, (int)range.Length, name, value));
		public void BeginEditing() { }
		public void EndEditing() { }
	}

	public class NSNumber : NSObject
	{
		readonly object value;
		public NSNumber(bool v) { value = v; }
		public NSNumber(int v) { value = (long)v; }
		public NSNumber(long v) { value = v; }
		public NSNumber(double v) { value = v; }
		public NSNumber(float v) { value = (double)v; }
		public static NSNumber FromBoolean(bool v) => new NSNumber(v);
		public static NSNumber FromInt32(int v) => new NSNumber(v);
		internal bool IsBool => value is bool;
		internal bool IsReal => value is double;
		public bool BoolValue => DoubleValue != 0;
		public int Int32Value => (int)Int64Value;
		public long Int64Value => value is bool b ? (b ? 1 : 0) : value is double d ? (long)d : (long)value;
		public nint NIntValue => (nint)Int64Value;
		public double DoubleValue => value is double d ? d : Int64Value;
		public string StringValue => Description;
		public override string Description => value is bool b ? (b ? "1" : "0") : value is double d ? d.ToString("R", CultureInfo.InvariantCulture) : value.ToString();
		public override bool Equals(object o) => o is NSNumber n && n.DoubleValue == DoubleValue;
		public override int GetHashCode() => DoubleValue.GetHashCode();
	}

	public class NSDate : NSObject
	{
		static readonly DateTime reference = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		readonly double secs;
		NSDate(double s) { secs = s; }
		public NSDate() : this((DateTime.UtcNow - reference).TotalSeconds) { }
		public static NSDate Now => new NSDate();
		public static NSDate FromTimeIntervalSinceReferenceDate(double s) => new NSDate(s);
		public double SecondsSinceReferenceDate => secs;
		public static explicit operator DateTime(NSDate d) => reference.AddSeconds(d.secs);
		/// <summary>
		/// An Unspecified kind is taken as local time here. Xamarin.Mac's conversion throws for it.
		/// </summary>
		public static explicit operator NSDate(DateTime d) => new NSDate(((d.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(d, DateTimeKind.Local) : d).ToUniversalTime() - reference).TotalSeconds);
		public override bool Equals(object o) => o is NSDate d && d.secs == secs;
		public override int GetHashCode() => secs.GetHashCode();
		public override string Description => ((DateTime)this).ToString("yyyy-MM-dd HH:mm:ss +0000", CultureInfo.InvariantCulture);
	}

	public class NSData : NSObject
	{
		internal byte[] bytes;
		NSData(byte[] b) { bytes = b; }
		public static NSData FromArray(byte[] b) => new NSData((byte[])b.Clone());
		public static NSData FromString(string s) => FromString(s, NSStringEncoding.UTF8);
		public static NSData FromString(string s, NSStringEncoding e) => new NSData(NSString.Enc(e).GetBytes(s ?? throw new ArgumentNullException(nameof(s))));
		public nuint Length => (nuint)bytes.Length;
		public byte[] ToArray() => (byte[])bytes.Clone();
		public override bool Equals(object o) => o is NSData d && d.bytes.SequenceEqual(bytes);
		public override int GetHashCode() => bytes.Length;
	}

	public class NSUrl : NSObject
	{
		readonly Uri uri;
		readonly string raw;
		public NSUrl(string s) { raw = s ?? throw new ArgumentNullException(nameof(s)); Uri.TryCreate(s, UriKind.Absolute, out uri); }
		public NSUrl(string path, bool isDir) : this(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri) { }
		public string AbsoluteString => uri?.AbsoluteUri ?? raw;
		public string Path => uri == null ? raw : uri.IsFile ? uri.LocalPath : uri.AbsolutePath;
		public override string Description => AbsoluteString;
		public override bool Equals(object o) => o is NSUrl u && u.AbsoluteString == AbsoluteString;
		public override int GetHashCode() => AbsoluteString.GetHashCode();
	}

	public class NSError : NSObject
	{
		public NSError(NSString domain, nint code) { Domain = domain; Code = code; }
		public string Domain { get; }
		public nint Code { get; }
		internal string Message;
		public override string Description => Message ?? $"The operation couldn't be completed. ({Domain} error {Code}.)";
	}
}
