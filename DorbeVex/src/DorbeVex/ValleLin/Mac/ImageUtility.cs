namespace DorbeVex.ValleLin.Mac
{
	using System.IO;
	using AppKit;
	using Foundation;

	public static class ImageUtility
	{
		public static NSImage GetIconImageForFile(string filename)
		{
			if(filename == null)
			{
				filename = "";
			}

			// Path.GetExtension returns the extension with its dot, or an empty string when the
			// name has none; the file type is the extension without the dot.
			var ext = Path.GetExtension(filename).TrimStart('.');

			return NSWorkspace.SharedWorkspace.IconForFileType(ext ?? "");
		}

		public static NSImage GetIconForFolder()
		{
			// The quoted four-character strings are HFS type codes, which IconForFileType accepts
			// alongside extensions.
			return NSWorkspace.SharedWorkspace.IconForFileType(new NSString("'fldr'"));
		}

		public static NSImage GetIconForHDD()
		{
			return NSWorkspace.SharedWorkspace.IconForFileType(new NSString("'hdsk'"));
		}

		public static NSImage GetIconForComputer()
		{
			return NSWorkspace.SharedWorkspace.IconForFileType(new NSString("'root'"));
		}
	}
}
