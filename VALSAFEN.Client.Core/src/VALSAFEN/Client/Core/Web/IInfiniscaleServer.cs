using System.Threading;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web
{
	/// <summary>
	/// The account service as the logged-in user calls it.
	/// </summary>
	public partial interface IInfiniscaleServer
	{
		/// <summary>The credentials of the user who logged in.</summary>
		Credentials Credentials { get; }

		/// <summary>
		/// Tells the service which installation (computer, operating system, program version) the
		/// account now runs on.
		/// </summary>
		void SendAppInfo (IAppInfo appInfo, IInfiniscaleAccount account, CancellationToken token);

		/// <summary>
		/// Checks the hash of an UltraSafeMAX key against the one the service keeps (VerifyEncryptionKey);
		/// a result with Code InvalidEncryptionKeyHash means another key.
		/// </summary>
		MethodResult VerifyEncryptionKey (string encryptionKeyHash, CancellationToken token);
	}
}
