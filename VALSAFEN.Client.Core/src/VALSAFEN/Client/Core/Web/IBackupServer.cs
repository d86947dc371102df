using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.Web
{
	/// <summary>
	/// The account's backup server, which keeps this computer's backed-up files.
	/// </summary>
	public partial interface IBackupServer
	{
		/// <summary>The computer the files are kept for.</summary>
		string SystemName { get; }

		/// <summary>
		/// Registers uploaded files as new versions of this computer's files (IProtectSvc.Protect),
		/// through an executor of the given factory.
		/// </summary>
		ProtectResult Protect (ProtectFileInfo[] files, WebExecutorFactory executorFactory);

		/// <summary>
		/// The encryption key the service keeps for the account. Throws
		/// CannotRetrieveEncryptionKeyException when the service has none to give (UltraSafeMAX).
		/// </summary>
		string GetEncryptionKey (CancellationToken token);
	}
}
