/*
 * Implements IOverrideFileResolver through a settable delegate that picks the action for each file
 * name, and falls back to Rename while no delegate is set.
 */
namespace DorbeVex.ValleLin.Mac
{
	using System;
	using VALSAFEN.Client.Core.Recovery;

	internal class FileResolverHelper : IOverrideFileResolver
	{
		public Func<string, OverrideAction> ResolveFileFunc { get; set; }

		public OverrideAction ResolveFileAction(string fileName)
		{
			return ResolveFileFunc != null ? ResolveFileFunc(fileName) : OverrideAction.Rename;
		}
	}
}
