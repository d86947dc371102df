/*
 * Deletes this computer's files from the backup in two service calls. The paths become lookup
 * entries, the metadata call returns the service's records for them, and the version-list keys in
 * those records go to the bulk delete. An empty path list or a lookup with no match ends the
 * method before the delete, and a false answer from the delete throws.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.Web.Impl
{
	public partial class BackupServer
	{
		/// <summary>
		/// Finds the service's ids of the files by their paths on this computer
		/// (IUtilities.GetMetaDataAboutFilesToRecoverByFileName) and deletes them
		/// (IUtilities.DeleteFilesInBulk).
		/// </summary>
		public void DeleteFiles (IEnumerable<string> fullPaths, CancellationToken token)
		{
			// A null path list counts as empty. ProtectRecord.Split gives each path's folder
			// (Item1) and file name (Item2).
			var files = (fullPaths ?? Enumerable.Empty<string> ()).Select (path => {
				var split = ProtectRecord.Split (path);
				return new FileToRecoverInfo {
					SystemName = computerName,
					FolderPath = split.Item1,
					ClientFileName = split.Item2,
					ClientProtectDate = System.DateTime.UtcNow
				};
			}).ToArray ();
			if (files.Length == 0)
				return;

			// The credentials are read once and used for both calls.
			var credentials = credentialsProvider.GetCredentials ();
			var url = binding.GetUrl<IUtilities> ();
			// One factory bound to the token creates both executors, so cancelling stops either
			// call; each call gets a new executor.
			var factory = new WebExecutorFactory (token);

			var request = new GetMetaDataAboutFilesToRecoverByFileNameRequest {
				UserName = credentials.Login,
				Password = credentials.Password,
				Token = credentials.AuthToken,
				FilesToRecover = files
			};
			var executor = factory.CreateExecutor ();
			var found = executor.Execute (url, "GetMetaDataAboutFilesToRecoverByFileName", () => {
				using (var service = binding.CreateWebService<IUtilities> ())
				using (executor.Cancel.Register (service.Abort))
					return service.Channel.GetMetaDataAboutFilesToRecoverByFileName (request);
			}, null);

			// Records without AdditionalInfo are skipped and the keys deduplicated, so keys 12, 12
			// and 40 become "12" and "40" and each is deleted once.
			var ids = (found ?? new VALSAFEN.Contracts.BackupServer.RDSS.Recovery[0])
				.Where (r => r?.AdditionalInfo != null)
				.SelectMany (r => r.AdditionalInfo)
				.Select (info => info.VListPK)
				.Distinct ()
				.Select (id => id.ToString (CultureInfo.InvariantCulture))
				.ToArray ();
			if (ids.Length == 0)
				return;

			executor = factory.CreateExecutor ();
			var deleted = executor.Execute (url, "DeleteFilesInBulk", () => {
				using (var service = binding.CreateWebService<IUtilities> ())
				using (executor.Cancel.Register (service.Abort))
					return service.Channel.DeleteFilesInBulk (ids, credentials.Login, credentials.Password, credentials.AuthToken, null);
			}, null);
			// Only a false answer throws here; errors of the call itself come from the executor.
			if (!deleted)
				throw new VALSAFENException ("The backup server did not delete the files.");
		}
	}
}
