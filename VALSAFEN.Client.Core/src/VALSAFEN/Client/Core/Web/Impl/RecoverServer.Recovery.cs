/*
 * Browses and fetches backup data on the account's backup server for recovery: systems, folder
 * listings, file searches, versions, recovery rows, downloads and deletions. Service calls go
 * through Call, which reads the session credentials, runs one call under a web executor tied to
 * the token, and throws on a failed result. Listings and searches go through Paged, which repeats
 * Call with a growing start offset until the service's total is reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Client.Core.Upload;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;
using FileInfo = VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web.Impl
{
	public partial class RecoverServer
	{
		/// <summary>
		/// This is the number of items asked for per page by Paged's listings and searches.
		/// </summary>
		const int PageSize = 500;

		public string[] GetSystems (CancellationToken token)
		{
			SystemInfo[] systems = null;
			Call ("GetAccountSystems2", token, (s, c) => s.GetAccountSystems2 (c.Login, c.Password, out systems, c.AuthToken, null));
			// A null answer gives an empty array; only the system names are kept.
			return (systems ?? new SystemInfo[0]).Select (s => s.SystemName).ToArray ();
		}

		public FileInfo[] GetFilesAndFolders (string systemName, string path, CancellationToken token)
		{
			return Paged ("GetAccountFilesAndFolders2", token, (IBackupDataService s, Credentials c, int start, out int total, out FileInfo[] items) =>
				s.GetAccountFilesAndFolders2 (c.Login, c.Password, systemName, path, SortField.Name, SortDirection.Ascending, start, PageSize, out total, out items, c.AuthToken, null));
		}

		public FileInfo[] SearchFiles (string systemName, string fileName, CancellationToken token)
		{
			return Paged ("SearchFiles2", token, (IBackupDataService s, Credentials c, int start, out int total, out FileInfo[] items) =>
				s.SearchFiles2 (c.Login, c.Password, systemName, "/", true, fileName, SortField.Name, SortDirection.Ascending, start, PageSize, out total, out items, c.AuthToken, null));
		}

		public FileVersion[] GetFileVersions (long fileId, CancellationToken token)
		{
			FileVersion[] versions = null;
			Call ("GetFileVersions2", token, (s, c) => s.GetFileVersions2 (c.Login, c.Password, fileId, out versions, c.AuthToken, null));
			versions = versions ?? new FileVersion[0];
			// Each version's BackupDate is changed in place to local time. ToLocalTime leaves a
			// value of Local kind unchanged and takes one of Unspecified kind as UTC.
			foreach (var version in versions)
				version.BackupDate = version.BackupDate.ToLocalTime ();
			return versions;
		}

		public string[] GetRecoveryData (long fileListId, long deltaId, CancellationToken token)
		{
			string[] rows = null;
			Call ("GetRecoveryData", token, (s, c) => {
				string error;
				// This service answers with a bare ResultCode and error text, so both are wrapped
				// in a MethodResult for Call's check. Anything but Success throws
				// WebServiceException with that text.
				var code = s.GetRecoveryData (fileListId, deltaId, c.Login, 1000, out rows, out error, c.Password, c.AuthToken);
				return new MethodResult { Code = code, Result = code == ResultCode.Success, Message = error };
			});
			return rows ?? new string[0];
		}

		public void Download (string serverFolderPath, string serverFileName, Stream output, CancellationToken token)
		{
			// The transfer goes to the binding's upload server. It uses HTTPS only when the upload
			// URL starts with "https", compared without regard to case.
			var transfer = new Restransfer (credentialsProvider.GetCredentials ().Login, binding.UploadServerName, binding.UploadUrl.StartsWith ("https", StringComparison.OrdinalIgnoreCase));
			transfer.Download (serverFolderPath, serverFileName, output, null, token);
		}

		public void DeleteFiles (string systemName, IEnumerable<string> fullPaths, CancellationToken token)
		{
			// Deletion is handed to BackupServer for the named system, with the same credentials
			// provider and binding.
			new BackupServer (credentialsProvider, systemName, binding).DeleteFiles (fullPaths, token);
		}

		delegate MethodResult PageCall (IBackupDataService service, Credentials credentials, int start, out int total, out FileInfo[] items);

		FileInfo[] Paged (string operation, CancellationToken token, PageCall call)
		{
			var all = new List<FileInfo> ();
			while (true) {
				var total = 0;
				FileInfo[] items = null;
				// The start offset is the number of items already gathered. Example: a total of
				// 1,203 gives pages at 0, 500 and 1,000 holding 500, 500 and 203 items; after the
				// third, 1,203 ≥ 1,203 ends the loop.
				Call (operation, token, (s, c) => call (s, c, all.Count, out total, out items));
				all.AddRange (items ?? new FileInfo[0]);
				// A null or empty page also ends the loop, so it stops when the server runs out of
				// items before reaching its stated total.
				if (items == null || items.Length == 0 || all.Count >= total)
					return all.ToArray ();
			}
		}

		void Call (string operation, CancellationToken token, Func<IBackupDataService, Credentials, MethodResult> call)
		{
			// Credentials are read once per Call, before the executor runs, so each page of Paged
			// reads them afresh.
			var credentials = credentialsProvider.GetCredentials ();
			var executor = new WebExecutorFactory (token).CreateExecutor ();
			var result = executor.Execute (binding.GetUrl<IBackupDataService> (), operation, () => {
				using (var service = binding.CreateWebService<IBackupDataService> ())
				using (executor.Cancel.Register (service.Abort))
					return call (service.Channel, credentials);
			}, null);
			// A null result becomes WebServiceCommunicationError; a failed one becomes
			// WebServiceException with its code and message.
			WebServiceException.ThrowIfFailed (result);
		}
	}
}
