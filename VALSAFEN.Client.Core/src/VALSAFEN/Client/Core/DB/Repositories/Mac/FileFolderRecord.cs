using System;

namespace VALSAFEN.Client.Core.DB.Repositories.Mac
{
	/// <summary>
	/// One file or folder of a user's backup set.
	/// </summary>
	public class FileFolderRecord
	{
		public FileFolderRecord (string fullPath, bool isDirectory)
		{
			if (string.IsNullOrEmpty (fullPath))
				throw new ArgumentNullException (nameof (fullPath));

			FullPath = fullPath;
			IsDirectory = isDirectory;
		}

		public string FullPath { get; private set; }

		public bool IsDirectory { get; private set; }
	}
}
