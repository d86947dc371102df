using System.Collections.Generic;
using System.Threading;

namespace VALSAFEN.Client.Core.Web
{
	public partial interface IBackupServer
	{
		/// <summary>
		/// Removes the files (full client paths, with all their versions) from this computer's
		/// backup. A file the service does not hold is passed over.
		/// </summary>
		void DeleteFiles (IEnumerable<string> fullPaths, CancellationToken token);
	}
}
