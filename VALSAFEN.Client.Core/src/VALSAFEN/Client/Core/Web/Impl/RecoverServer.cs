/*
 * Asks the account's backup server, through its recovery service, for one page of a system's
 * deleted files. The request carries the current credentials and the paging cursor the caller
 * supplies. The call runs under a web executor tied to the token, and cancelling aborts the
 * service client.
 */
using System;
using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.Web.Impl
{
	/// <summary>
	/// The account's backup server (named by the binding) as recovery calls it, with the
	/// session's credentials.
	/// </summary>
	public partial class RecoverServer : IRecoverServer
	{
		readonly ICredentialsProvider credentialsProvider;
		readonly IWebBinding binding;

		public RecoverServer (ICredentialsProvider credentialsProvider, IWebBinding binding)
		{
			if (credentialsProvider == null)
				throw new ArgumentNullException (nameof (credentialsProvider));
			if (binding == null)
				throw new ArgumentNullException (nameof (binding));

			this.credentialsProvider = credentialsProvider;
			this.binding = binding;
		}

		public GetDeletedFilesListPagedResult GetDeletedFilesListPaged (string systemName, DateTime? lastDeletedDate, long lastId, int pageSize, CancellationToken token)
		{
			// Credentials are read when the method is called and are captured in the request that
			// the executor's lambda sends.
			var credentials = credentialsProvider.GetCredentials ();
			var request = new GetDeletedFilesListPagedRequest {
				UserName = credentials.Login,
				Password = credentials.Password,
				Token = credentials.AuthToken,
				SystemName = systemName,
				LastDeletedDate = lastDeletedDate,
				LastIid = lastId,
				PageSize = pageSize
			};

			var executor = new WebExecutorFactory (token).CreateExecutor ();
			// The answer is returned as the service gave it, with no success check here, so the
			// caller judges its outcome.
			return executor.Execute (binding.GetUrl<IRecover> (), "GetDeletedFilesListPaged", () => {
				using (var service = binding.CreateWebService<IRecover> ())
				using (executor.Cancel.Register (service.Abort))
					return service.Channel.GetDeletedFilesListPaged (request);
			}, null);
		}
	}
}
