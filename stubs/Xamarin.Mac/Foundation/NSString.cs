// Stand-in for the macOS host (Xamarin.Mac): NSString, attributed strings and NSRange.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Foundation
{
	public enum NSStringEncoding : ulong
	{
		ASCIIStringEncoding = 1, NEXTSTEP = 2, JapaneseEUC = 3, UTF8 = 4, ISOLatin1 = 5, Symbol = 6, NonLossyASCII = 7,
		ShiftJIS = 8, ISOLatin2 = 9, Unicode = 10, WindowsCP1251 = 11, WindowsCP1252 = 12, WindowsCP1253 = 13,
		WindowsCP1254 = 14, WindowsCP1250 = 15, ISO2022JP = 21, MacOSRoman = 30, UTF16BigEndian = 0x90000100,
		UTF16LittleEndian = 0x94000100, UTF32 = 0x8c000100, UTF32BigEndian = 0x98000100, UTF32LittleEndian = 0x9c000100,
	}

	public enum NSStringCompareOptions : ulong
	{
		CaseInsensitiveSearch = 1, LiteralSearch = 2, BackwardsSearch = 4, AnchoredSearch = 8, NumericSearch = 64,
		DiacriticInsensitiveSearch = 128, WidthInsensitiveSearch = 256, ForcedOrderingSearch = 512, RegularExpressionSearch = 1024
	}

	public struct NSRange : IEquatable<NSRange>
	{
		public nint Location;
		public nint Length;
		public static readonly nint NotFound = nint.MaxValue;

		public NSRange (nint start, nint len) { Location = start; Length = len; }
		public NSRange (int start, int len) { Location = start; Length = len; }
		public NSRange (long start, long len) { Location = (nint)start; Length = (nint)len; }

		public bool Equals (NSRange other) => Location == other.Location && Length == other.Length;
		public override bool Equals (object obj) => obj is NSRange r && Equals (r);
		public override int GetHashCode () => ((long)Location).GetHashCode () ^ ((long)Length).GetHashCode ();
		public override string ToString () => string.Format ("[Location={0}, Length={1}]", Location, Length);
	}

	[Register ("NSString", true)]
	public class NSString : NSObject, IComparable<NSString>, ICopyable
	{
		public static readonly NSString Empty = new NSString (string.Empty);

		readonly string value;

		public NSString () { value = string.Empty; }
		public NSString (string str) { value = str ?? throw new ArgumentNullException (nameof (str)); }
		public NSString (NSCoder coder) : base (coder) { value = string.Empty; }
		public NSString (IntPtr handle) : base (handle) { value = string.Empty; }

		public static implicit operator string (NSString str) => str?.ToString ();
		public static explicit operator NSString (string str) => str == null ? null : new NSString (str);

		public override string ToString () => value;
		public override string Description => value;

		public nint Length => value.Length;

		public override bool IsEqual (NSObject anObject) => anObject is NSString s && s.value == value;
		public override bool Equals (object obj) => obj is NSString s ? s.value == value : obj is string str && str == value;
		public override int GetHashCode () => value.GetHashCode ();
		public static bool operator == (NSString a, NSString b) => ReferenceEquals (a, b) || (!ReferenceEquals (a, null) && !ReferenceEquals (b, null) && a.value == b.value);
		public static bool operator != (NSString a, NSString b) => !(a == b);
		public int CompareTo (NSString other) => string.CompareOrdinal (value, other?.value);
		public NSComparisonResult Compare (NSString aString) => (NSComparisonResult)Math.Sign (string.CompareOrdinal (value, aString?.value));
		public NSComparisonResult Compare (NSString aString, NSStringCompareOptions mask)
			=> (NSComparisonResult)Math.Sign ((mask & NSStringCompareOptions.CaseInsensitiveSearch) != 0 ? string.Compare (value, aString?.value, StringComparison.OrdinalIgnoreCase) : string.CompareOrdinal (value, aString?.value));
		public NSObject CopyObject () => new NSString (value);

		public static NSString FromData (NSData data, NSStringEncoding encoding)
		{
			if (data == null)
				return null;
			try {
				return new NSString (GetEncoding (encoding).GetString (data.ToArray ()));
			} catch (DecoderFallbackException) {
				return null;
			}
		}

		public NSData Encode (NSStringEncoding enc, bool allowLossyConversion = false) => NSData.FromArray (GetEncoding (enc).GetBytes (value));

		internal static Encoding GetEncoding (NSStringEncoding e)
		{
			switch (e) {
			case NSStringEncoding.UTF8: return new UTF8Encoding (false, true);
			case NSStringEncoding.ASCIIStringEncoding: return Encoding.ASCII;
			case NSStringEncoding.Unicode: return Encoding.Unicode;
			case NSStringEncoding.UTF16BigEndian: return Encoding.BigEndianUnicode;
			case NSStringEncoding.UTF16LittleEndian: return Encoding.Unicode;
			case NSStringEncoding.UTF32: case NSStringEncoding.UTF32LittleEndian: return Encoding.UTF32;
			case NSStringEncoding.ISOLatin1: return Encoding.GetEncoding (28591);
			default: return Encoding.UTF8;
			}
		}

		public NSString StringByAppendingPathComponent (string str) => new NSString (System.IO.Path.Combine (value, str));
		public NSString LastPathComponent => new NSString (System.IO.Path.GetFileName (value.TrimEnd ('/')));
		public NSString PathExtension => new NSString (System.IO.Path.GetExtension (value).TrimStart ('.'));
		public NSString DeleteLastPathComponent () => new NSString (System.IO.Path.GetDirectoryName (value.TrimEnd ('/')) ?? "");
		public NSString ExpandTildeInPath () => new NSString (value.StartsWith ("~", StringComparison.Ordinal) ? MacHost.HostPaths.Home + value.Substring (1) : value);
		public NSString StringByExpandingTildeInPath () => ExpandTildeInPath ();
		public static NSString LocalizedFormat (string format, params object [] args) => new NSString (string.Format (format, args));
		public static string LocalizedFormat (NSString format, params object [] args) => string.Format (format, args);
		public NSString LowercaseString => new NSString (value.ToLowerInvariant ());
		public NSString UppercaseString => new NSString (value.ToUpperInvariant ());
		public NSString Capitalize () => new NSString (System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase (value));
		public NSString Substring (nint from, nint length) => new NSString (value.Substring ((int)from, (int)length));
		public bool Contains (NSString str) => value.Contains (str?.value ?? "");
		public bool HasPrefix (NSString prefix) => value.StartsWith (prefix?.value ?? "", StringComparison.Ordinal);
		public bool HasSuffix (NSString suffix) => value.EndsWith (suffix?.value ?? "", StringComparison.Ordinal);
	}

	public enum NSComparisonResult : long { Ascending = -1, Same = 0, Descending = 1 }

	public class NSMutableString : NSString
	{
		readonly StringBuilder sb;
		public NSMutableString () : base (string.Empty) { sb = new StringBuilder (); }
		public NSMutableString (string str) : base (string.Empty) { sb = new StringBuilder (str); }
		public void Append (NSString str) => sb.Append ((string)str);
		public void Append (string str) => sb.Append (str);
		public void SetString (NSString str) { sb.Clear (); sb.Append ((string)str); }
		public override string ToString () => sb.ToString ();
		public override string Description => sb.ToString ();
	}

	/// <summary>A run of attributes over a range of an attributed string.</summary>
	internal sealed class AttributeRun
	{
		public int Start, Length;
		public string Key;
		public NSObject Value;
	}

	[Register ("NSAttributedString", true)]
	public class NSAttributedString : NSObject, ICopyable
	{
		internal string text;
		internal List<AttributeRun> runs = new List<AttributeRun> ();

		public NSAttributedString () { text = string.Empty; }
		public NSAttributedString (string str) { text = str ?? string.Empty; }
		public NSAttributedString (NSString str) { text = str ?? string.Empty; }
		public NSAttributedString (NSAttributedString other)
		{
			text = other?.text ?? string.Empty;
			if (other != null)
				runs.AddRange (other.runs.Select (r => new AttributeRun { Start = r.Start, Length = r.Length, Key = r.Key, Value = r.Value }));
		}
		public NSAttributedString (string str, NSDictionary attributes) : this (str)
		{
			if (attributes != null)
				foreach (var kv in attributes)
					runs.Add (new AttributeRun { Start = 0, Length = text.Length, Key = kv.Key.ToString (), Value = kv.Value });
		}
		public NSAttributedString (string str, NSStringAttributes attributes) : this (str, attributes?.Dictionary) { }
		public NSAttributedString (string str, AppKit.NSFont font = null, AppKit.NSColor foregroundColor = null, AppKit.NSColor backgroundColor = null,
			AppKit.NSColor strokeColor = null, AppKit.NSColor underlineColor = null, AppKit.NSParagraphStyle paragraphStyle = null) : this (str)
		{
			if (font != null) runs.Add (new AttributeRun { Start = 0, Length = text.Length, Key = "NSFont", Value = font });
			if (foregroundColor != null) runs.Add (new AttributeRun { Start = 0, Length = text.Length, Key = "NSColor", Value = foregroundColor });
			if (paragraphStyle != null) runs.Add (new AttributeRun { Start = 0, Length = text.Length, Key = "NSParagraphStyle", Value = paragraphStyle });
		}
		public NSAttributedString (NSData data, NSAttributedStringDocumentAttributes options, ref NSError error) : this (MacHost.Html.ToAttributed (data)) { }
		public NSAttributedString (NSData data, ref NSError error) : this (MacHost.Html.ToAttributed (data)) { }
		public NSAttributedString (NSUrl url, ref NSError error) : this (System.IO.File.ReadAllText (url.Path)) { }

		public string Value => text;
		public nint Length => text.Length;
		public override string Description => text;
		public override string ToString () => text;
		public NSObject CopyObject () => new NSAttributedString (this);

		public NSObject GetAttribute (string attribute, nint location, out NSRange effectiveRange)
		{
			effectiveRange = new NSRange (0, Length);
			for (int i = runs.Count - 1; i >= 0; i--) {
				var r = runs [i];
				if (r.Key == attribute && location >= r.Start && location < r.Start + r.Length) {
					effectiveRange = new NSRange (r.Start, r.Length);
					return r.Value;
				}
			}
			return null;
		}

		public NSDictionary GetAttributes (nint location, out NSRange effectiveRange)
		{
			effectiveRange = new NSRange (0, Length);
			var d = new NSMutableDictionary ();
			foreach (var r in runs)
				if (location >= r.Start && location < r.Start + r.Length)
					d [new NSString (r.Key)] = r.Value;
			return d;
		}

		public NSAttributedString Substring (nint start, nint len)
		{
			var s = new NSAttributedString (text.Substring ((int)start, (int)len));
			foreach (var r in runs) {
				int a = Math.Max (r.Start, (int)start), b = Math.Min (r.Start + r.Length, (int)(start + len));
				if (b > a)
					s.runs.Add (new AttributeRun { Start = a - (int)start, Length = b - a, Key = r.Key, Value = r.Value });
			}
			return s;
		}

		/// <summary>The link ranges (NSLink attribute) and their values, in text order.</summary>
		internal IEnumerable<(int Start, int Length, NSObject Link)> Links =>
			runs.Where (r => r.Key == "NSLink").OrderBy (r => r.Start).Select (r => (r.Start, r.Length, r.Value));

		public static NSAttributedString CreateWithHTML (NSData htmlData, out NSDictionary docAttributes)
		{
			docAttributes = new NSDictionary ();
			return MacHost.Html.ToAttributed (htmlData);
		}
	}

	public class NSMutableAttributedString : NSAttributedString
	{
		public NSMutableAttributedString () { }
		public NSMutableAttributedString (string str) : base (str) { }
		public NSMutableAttributedString (NSAttributedString other) : base (other) { }
		public NSMutableAttributedString (string str, NSDictionary attributes) : base (str, attributes) { }
		public NSMutableAttributedString (string str, NSStringAttributes attributes) : base (str, attributes) { }

		public void AddAttribute (NSString attributeName, NSObject value, NSRange range)
		{
			runs.Add (new AttributeRun { Start = (int)range.Location, Length = (int)range.Length, Key = attributeName, Value = value });
		}

		public void AddAttributes (NSDictionary attrs, NSRange range)
		{
			foreach (var kv in attrs)
				AddAttribute (new NSString (kv.Key.ToString ()), kv.Value, range);
		}

		public void AddAttributes (NSStringAttributes attrs, NSRange range) => AddAttributes (attrs.Dictionary, range);

		public void SetAttributes (NSDictionary attrs, NSRange range)
		{
			RemoveRange (null, range);
			if (attrs != null)
				AddAttributes (attrs, range);
		}

		public void RemoveAttribute (string name, NSRange range) => RemoveRange (name, range);

		void RemoveRange (string name, NSRange range)
		{
			int a = (int)range.Location, b = (int)(range.Location + range.Length);
			var kept = new List<AttributeRun> ();
			foreach (var r in runs) {
				if (name != null && r.Key != name) { kept.Add (r); continue; }
				int rs = r.Start, re = r.Start + r.Length;
				if (re <= a || rs >= b) { kept.Add (r); continue; }
				if (rs < a) kept.Add (new AttributeRun { Start = rs, Length = a - rs, Key = r.Key, Value = r.Value });
				if (re > b) kept.Add (new AttributeRun { Start = b, Length = re - b, Key = r.Key, Value = r.Value });
			}
			runs = kept;
		}

		public void Append (NSAttributedString attrString)
		{
			int offset = text.Length;
			text += attrString.text;
			foreach (var r in attrString.runs)
				runs.Add (new AttributeRun { Start = r.Start + offset, Length = r.Length, Key = r.Key, Value = r.Value });
		}

		public void Append (NSAttributedString first, params object [] rest)
		{
			Append (first);
			foreach (var o in rest)
				Append (o as NSAttributedString ?? new NSAttributedString (o?.ToString () ?? ""));
		}

		public void Replace (NSRange range, string newValue)
		{
			text = text.Substring (0, (int)range.Location) + newValue + text.Substring ((int)(range.Location + range.Length));
		}

		public void SetString (NSAttributedString attrString)
		{
			text = attrString.text;
			runs = new List<AttributeRun> (attrString.runs);
		}

		public void BeginEditing () { }
		public void EndEditing () { }
	}

	public class NSAttributedStringDocumentAttributes : NSObject
	{
		public NSDocumentType DocumentType { get; set; }
		public NSStringEncoding StringEncoding { get; set; }
	}

	public enum NSDocumentType { Unknown, PlainText, RTF, RTFD, HTML, MacSimpleText, DocFormat, WordML, OfficeOpenXml, WebArchive, OpenDocument }

	/// <summary>Typed attribute bag (font, colours, link...) for attributed strings.</summary>
	public class NSStringAttributes : DictionaryContainer
	{
		public NSStringAttributes () { }
		public NSStringAttributes (NSDictionary dictionary) : base (dictionary) { }
		public AppKit.NSFont Font { get => Get<AppKit.NSFont> ("NSFont"); set => Set ("NSFont", value); }
		public AppKit.NSColor ForegroundColor { get => Get<AppKit.NSColor> ("NSColor"); set => Set ("NSColor", value); }
		public AppKit.NSColor BackgroundColor { get => Get<AppKit.NSColor> ("NSBackgroundColor"); set => Set ("NSBackgroundColor", value); }
		public AppKit.NSParagraphStyle ParagraphStyle { get => Get<AppKit.NSParagraphStyle> ("NSParagraphStyle"); set => Set ("NSParagraphStyle", value); }
		public NSObject Link { get => Get<NSObject> ("NSLink"); set => Set ("NSLink", value); }
		public NSUrl LinkUrl { get => Get<NSUrl> ("NSLink"); set => Set ("NSLink", value); }
		public string LinkString { get => Get<NSObject> ("NSLink")?.ToString (); set => Set ("NSLink", value == null ? null : new NSString (value)); }
		public int? UnderlineStyle { get => (Get<NSNumber> ("NSUnderline"))?.Int32Value; set => Set ("NSUnderline", value.HasValue ? NSNumber.FromInt32 (value.Value) : null); }
		public string ToolTip { get => Get<NSObject> ("NSToolTip")?.ToString (); set => Set ("NSToolTip", value == null ? null : new NSString (value)); }
		public AppKit.NSCursor Cursor { get => Get<AppKit.NSCursor> ("NSCursor"); set => Set ("NSCursor", value); }
	}

	public abstract class DictionaryContainer
	{
		protected DictionaryContainer () { Dictionary = new NSMutableDictionary (); }
		protected DictionaryContainer (NSDictionary dictionary) { Dictionary = dictionary as NSMutableDictionary ?? new NSMutableDictionary (dictionary); }
		public NSDictionary Dictionary { get; }
		protected T Get<T> (string key) where T : NSObject => Dictionary [new NSString (key)] as T;
		protected void Set (string key, NSObject value)
		{
			var d = (NSMutableDictionary)Dictionary;
			if (value == null) d.Remove (new NSString (key)); else d [new NSString (key)] = value;
		}
	}
}
