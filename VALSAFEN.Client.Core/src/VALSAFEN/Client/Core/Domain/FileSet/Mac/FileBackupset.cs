using System;
using System.Collections.Generic;

namespace VALSAFEN.Client.Core.Domain.FileSet.Mac
{
	/// <summary>
	/// The files and folders a user chose for backup; a folder stands for all it holds.
	/// </summary>
	public class FileBackupset
	{
		readonly List<string> files = new List<string> ();
		readonly List<string> folders = new List<string> ();

		public IReadOnlyList<string> Files => files;

		public IReadOnlyList<string> Folders => folders;

		public void AddFile (string path)
		{
			if (string.IsNullOrEmpty (path))
				throw new ArgumentNullException (nameof (path));

			files.Add (path);
		}

		public void AddFolder (string path)
		{
			if (string.IsNullOrEmpty (path))
				throw new ArgumentNullException (nameof (path));

			folders.Add (path);
		}
	}
}
