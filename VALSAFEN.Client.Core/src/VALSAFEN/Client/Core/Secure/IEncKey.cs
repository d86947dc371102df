using System.Security;
using System.Threading;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// The secret that files are encrypted with before upload and decrypted with on recovery.
    /// </summary>
    public interface IEncKey
    {
        /// <summary>
        /// Gets the secret; may call the service. Throws CannotRetrieveEncryptionKeyException when
        /// no secret can be had.
        /// </summary>
        SecureString GetSecret(CancellationToken token);
    }
}
