namespace VALSAFEN.Client.Core.Engine.Filters
{
	/// <summary>
	/// Wildcards of the files a Mac keeps for itself. File systems there ignore case, and so do
	/// these.
	/// </summary>
	public static class Wildcards
	{
		/// <summary>Folders and files of the system that are never backed up.</summary>
		public static FilterByWildcard MacSystemFiles ()
		{
			return Make (
				"/System",
				"/private",
				"/dev",
				"/cores",
				"/Network",
				"*/.Trashes",
				"*/.Trash",
				"*/.Spotlight-V100",
				"*/.fseventsd",
				"*/.DocumentRevisions-V100",
				"*/.TemporaryItems",
				"*/.MobileBackups",
				"*/Library/Caches");
		}

		/// <summary>Hidden files that the Finder leaves beside the user's own files.</summary>
		public static FilterByWildcard MacSystemHiddenFiles ()
		{
			return Make (
				"*/.DS_Store",
				"*/._*",
				"*/.localized",
				"*/.VolumeIcon.icns",
				"*/.apdisk",
				"*/.com.apple.timemachine.donotpresent",
				"*/Icon\r");
		}

		static FilterByWildcard Make (params string[] wildcards)
		{
			var filter = new FilterByWildcard ();
			foreach (var wildcard in wildcards)
				filter.AddWildcard (wildcard, false);
			return filter;
		}
	}
}
