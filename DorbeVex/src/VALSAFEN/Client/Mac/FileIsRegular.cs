using System;
using System.Collections.Concurrent;
using Foundation;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Filters;

namespace VALSAFEN.Client.Mac
{
	public class FileIsRegular : Filter
	{
		// We cache the results based on the file path. This has a large performance benefit.
		private static readonly ConcurrentDictionary<string, bool> _cache = new ConcurrentDictionary<string, bool>();

		public override bool SatisfiedWith(FileEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException(nameof(entry));

			// Directories and files with content always pass; only zero-length files get the
			// costly regular-file check.
			if (!entry.IsFile)
				return true;

			if (entry.Length > 0)
				return true;

			// Determining whether a file is a regular one or not is very slow operation, so we cache these results.
			bool result;

			if (!_cache.TryGetValue(entry.Path, out result))
			{
				var attributes = NSFileManager.DefaultManager.GetAttributes(entry.Path);

				// Skip failed attribute requests.
				result = ((attributes == null) || (attributes.Type == NSFileType.Regular));

				// The cache is static and never evicted, so a path's first result holds for the
				// process lifetime even if the file changes.
				_cache.TryAdd(entry.Path, result);
			}

			return result;
		}
	}
}
