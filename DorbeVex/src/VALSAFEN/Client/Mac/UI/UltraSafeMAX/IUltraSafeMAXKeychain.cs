/*
 * Stores and reads a passphrase as a SecureString, with a separate presence check.
 */
using System.Security;

namespace VALSAFEN.Client.Mac.UI.UltraSafeMAX
{
	public interface IUltraSafeMAXKeychain
	{
		bool ContainsPassphrase ();
		SecureString GetPassphrase ();
		void SetPassphrase (SecureString passphrase);
	}
}
