/*
 * Asynchronously yields a passphrase as a SecureString, prompted for and validated.
 */
using System.Threading.Tasks;
using System.Security;

namespace VALSAFEN.Client.Mac
{
	public interface IUltraSafeMAXUserInteraction
	{
		Task<SecureString> AskForPassPhraseAndValidate();
	}
}
