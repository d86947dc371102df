using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALSAFEN.Client.Core.Engine.Filters
{
	/// <summary>
	/// Passes the entries whose full path matches one of its wildcards, where "*" stands for any
	/// characters (slashes too) and "?" for one. A wildcard that matches a folder also matches
	/// everything inside it, so "/Volumes" covers "/Volumes/Disk/file".
	/// </summary>
	public class FilterByWildcard : Filter
	{
		readonly List<Regex> wildcards = new List<Regex> ();

		public void AddWildcard (string wildcard, bool caseSensitive)
		{
			if (string.IsNullOrEmpty (wildcard))
				throw new ArgumentNullException (nameof (wildcard));

			var pattern = "^" + Regex.Escape (wildcard.TrimEnd ('/')).Replace ("\\*", ".*").Replace ("\\?", ".") + "(/.*)?$";
			var options = RegexOptions.Singleline | RegexOptions.CultureInvariant;
			if (!caseSensitive)
				options |= RegexOptions.IgnoreCase;

			wildcards.Add (new Regex (pattern, options));
		}

		public override bool SatisfiedWith (FileEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException (nameof (entry));

			return wildcards.Any (w => w.IsMatch (entry.Path));
		}
	}
}
