using System.Collections.Generic;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Recovery;

namespace VALSAFEN.Client.Mac.UI.MainWindow.Recovery
{
	/// <summary>The recovery processor of the Mac: temp folder, xdelta and file system of the Mac.</summary>
	public class MacRecoveryProcessor : RecoveryProcessor
	{
		public MacRecoveryProcessor(string tempPath, IXDelta xdelta, long streamThreshold, IEnumerable<string> nonStreamExtensions, IFileSystem fileSystem)
			: base(tempPath, xdelta, streamThreshold, nonStreamExtensions, fileSystem)
		{
		}
	}
}
