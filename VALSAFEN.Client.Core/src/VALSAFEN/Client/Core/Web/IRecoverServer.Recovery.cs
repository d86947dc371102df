using System.Collections.Generic;
using System.IO;
using System.Threading;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;
using FileInfo = VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo;

namespace VALSAFEN.Client.Core.Web
{
	/// <summary>Browsing, downloading and deleting the account's backed-up files (any computer).</summary>
	public partial interface IRecoverServer
	{
		string[] GetSystems (CancellationToken token);

		/// <summary>The folders and files directly in the folder (server path, "/" for the top).</summary>
		FileInfo[] GetFilesAndFolders (string systemName, string path, CancellationToken token);

		/// <summary>The files of the computer whose name holds the text.</summary>
		FileInfo[] SearchFiles (string systemName, string fileName, CancellationToken token);

		FileVersion[] GetFileVersions (long fileId, CancellationToken token);

		/// <summary>
		/// What rebuilds a version: one row per piece of data, each "F" (full data) or "D" (a delta
		/// on the previous result), a tab, the server folder, a tab, the server file name.
		/// </summary>
		string[] GetRecoveryData (long fileListId, long deltaId, CancellationToken token);

		/// <summary>Writes stored (encrypted) data to output.</summary>
		void Download (string serverFolderPath, string serverFileName, Stream output, CancellationToken token);

		void DeleteFiles (string systemName, IEnumerable<string> fullPaths, CancellationToken token);
	}
}
