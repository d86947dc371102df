using System.IO;
using DorbeVex.Client.Mac;

namespace VALSAFEN.Client.Mac.Communication
{
	/// <summary>
	/// Where the running instance listens: a Unix domain socket in the working folder, so only
	/// instances of the same user on this machine reach it.
	/// </summary>
	static class Port
	{
		public const string FileName = ".messages";

		public static string Path => System.IO.Path.Combine (ThisApp.AppWorkingFolder, FileName);
	}
}
