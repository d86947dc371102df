// Stand-in for the macOS host (Xamarin.Mac): reads and writes property lists in Apple's XML
// format (the files NSDictionary/NSArray, NSUserDefaults and the keychain keep).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Foundation;

namespace MacHost
{
	internal static class Plist
	{
		public static NSObject ReadFile (string path)
		{
			if (string.IsNullOrEmpty (path) || !File.Exists (path))
				return null;
			try {
				using (var stream = new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					return Read (stream);
			} catch (Exception e) when (e is XmlException || e is FormatException || e is IOException) {
				HostConsole.Debug ("cannot read plist {0}: {1}", path, e.Message);
				return null;
			}
		}

		public static NSObject Read (Stream stream)
		{
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreComments = true };
			var doc = new XmlDocument { XmlResolver = null };
			using (var reader = XmlReader.Create (stream, settings))
				doc.Load (reader);
			var root = doc.DocumentElement;
			if (root == null || root.Name != "plist")
				throw new FormatException ("not a property list");
			foreach (XmlNode n in root.ChildNodes)
				if (n is XmlElement e)
					return ReadValue (e);
			return null;
		}

		static NSObject ReadValue (XmlElement e)
		{
			switch (e.Name) {
			case "string": return new NSString (e.InnerText);
			case "integer": return long.TryParse (e.InnerText.Trim (), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)
					? new NSNumber (l) : new NSNumber (ulong.Parse (e.InnerText.Trim (), CultureInfo.InvariantCulture));
			case "real": return new NSNumber (double.Parse (e.InnerText.Trim (), NumberStyles.Float, CultureInfo.InvariantCulture));
			case "true": return new NSNumber (true);
			case "false": return new NSNumber (false);
			case "date": return (NSDate)DateTime.Parse (e.InnerText.Trim (), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			case "data": return NSData.FromArray (Convert.FromBase64String (e.InnerText.Trim ()));
			case "array": {
					var a = new NSMutableArray ();
					foreach (XmlNode n in e.ChildNodes)
						if (n is XmlElement c)
							a.Add (ReadValue (c));
					return a;
				}
			case "dict": {
					var d = new NSMutableDictionary ();
					NSString key = null;
					foreach (XmlNode n in e.ChildNodes) {
						if (!(n is XmlElement c))
							continue;
						if (c.Name == "key")
							key = new NSString (c.InnerText);
						else if (key != null) {
							d [key] = ReadValue (c);
							key = null;
						}
					}
					return d;
				}
			default: throw new FormatException ("unknown plist element <" + e.Name + ">");
			}
		}

		/// <summary>Writes the value as an XML plist, replacing the file at once.</summary>
		public static bool WriteFile (string path, NSObject value)
		{
			try {
				var dir = Path.GetDirectoryName (Path.GetFullPath (path));
				if (!Directory.Exists (dir))
					return false;
				var tmp = path + ".tmp" + System.Diagnostics.Process.GetCurrentProcess ().Id;
				File.WriteAllText (tmp, ToXml (value), new UTF8Encoding (false));
				if (File.Exists (path))
					File.Replace (tmp, path, null);
				else
					File.Move (tmp, path);
				return true;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) {
				HostConsole.Debug ("cannot write plist {0}: {1}", path, e.Message);
				return false;
			}
		}

		public static string ToXml (NSObject value)
		{
			var sb = new StringBuilder ();
			sb.Append ("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
			sb.Append ("<!DOCTYPE plist PUBLIC \"-//Apple//DTD PLIST 1.0//EN\" \"http://www.apple.com/DTDs/PropertyList-1.0.dtd\">\n");
			sb.Append ("<plist version=\"1.0\">\n");
			WriteValue (sb, value, 0);
			sb.Append ("</plist>\n");
			return sb.ToString ();
		}

		static void WriteValue (StringBuilder sb, NSObject v, int depth)
		{
			var ind = new string ('\t', depth);
			switch (v) {
			case NSDictionary d:
				if (d.entries.Count == 0) { sb.Append (ind).Append ("<dict/>\n"); break; }
				sb.Append (ind).Append ("<dict>\n");
				foreach (var kv in d.entries) {
					if (kv.Value is NSNull)
						continue;
					sb.Append (ind).Append ("\t<key>").Append (Escape (kv.Key.ToString ())).Append ("</key>\n");
					WriteValue (sb, kv.Value, depth + 1);
				}
				sb.Append (ind).Append ("</dict>\n");
				break;
			case NSArray a:
				if (a.items.Count == 0) { sb.Append (ind).Append ("<array/>\n"); break; }
				sb.Append (ind).Append ("<array>\n");
				foreach (var x in a.items)
					WriteValue (sb, x, depth + 1);
				sb.Append (ind).Append ("</array>\n");
				break;
			case NSNumber n:
				if (n.IsBool) sb.Append (ind).Append (n.BoolValue ? "<true/>\n" : "<false/>\n");
				else if (n.IsReal) sb.Append (ind).Append ("<real>").Append (n.DoubleValue.ToString ("R", CultureInfo.InvariantCulture)).Append ("</real>\n");
				else sb.Append (ind).Append ("<integer>").Append (n.Description).Append ("</integer>\n");
				break;
			case NSDate dt:
				sb.Append (ind).Append ("<date>").Append (((DateTime)dt).ToString ("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)).Append ("</date>\n");
				break;
			case NSData data:
				sb.Append (ind).Append ("<data>").Append (Convert.ToBase64String (data.bytes)).Append ("</data>\n");
				break;
			case null:
				break;
			default:
				sb.Append (ind).Append ("<string>").Append (Escape (v.ToString ())).Append ("</string>\n");
				break;
			}
		}

		static string Escape (string s) => s.Replace ("&", "&amp;").Replace ("<", "&lt;").Replace (">", "&gt;");
	}
}
