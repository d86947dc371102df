using VALSAFEN.Client.Core.Engine.FS;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// The Mac's file system for backup and recovery: System.IO as Mono gives it on macOS.
	/// </summary>
	public class MacDotNetFileSystem : DotNetFileSystem
	{
	}
}
