using System;
using System.IO;

namespace VALSAFEN.Client.Core.Engine
{
	/// <summary>
	/// A file or folder met while scanning the backup set, as the filters see it.
	/// </summary>
	public class FileEntry
	{
		public FileEntry (string path, bool isFile, long length, DateTime lastWriteTimeUtc, FileAttributes attributes)
		{
			if (path == null)
				throw new ArgumentNullException (nameof (path));

			Path = path;
			IsFile = isFile;
			Length = length;
			LastWriteTimeUtc = lastWriteTimeUtc;
			Attributes = attributes;
		}

		public string Path { get; private set; }

		public bool IsFile { get; private set; }

		/// <summary>Size in bytes; 0 for folders.</summary>
		public long Length { get; private set; }

		public DateTime LastWriteTimeUtc { get; private set; }

		public FileAttributes Attributes { get; private set; }

		public bool HasAttribute (FileAttributes attribute)
		{
			return (Attributes & attribute) == attribute;
		}

		public override string ToString ()
		{
			return Path;
		}
	}
}
