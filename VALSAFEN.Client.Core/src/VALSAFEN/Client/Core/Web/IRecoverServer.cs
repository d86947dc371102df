using System;
using System.Threading;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.Web
{
	/// <summary>
	/// The account's backup server as recovery browses and downloads from it.
	/// </summary>
	public partial interface IRecoverServer
	{
		/// <summary>
		/// One page of the files deleted on the service for a computer after the given point (the
		/// last date and id of the previous page; null and 0 at the start).
		/// </summary>
		GetDeletedFilesListPagedResult GetDeletedFilesListPaged (string systemName, DateTime? lastDeletedDate, long lastId, int pageSize, CancellationToken token);
	}
}
