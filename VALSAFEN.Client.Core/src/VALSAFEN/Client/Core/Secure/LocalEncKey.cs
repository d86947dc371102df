using System;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// The key of an UltraSafeMAX account: the user's passphrase, which the service does not
    /// know. Before it is used its hash is checked with the service, so a mistyped passphrase
    /// cannot encrypt data that the right one would not open.
    /// </summary>
    public class LocalEncKey : IEncKey
    {
        private readonly IInfiniscaleServer infiniscale;
        private readonly string login;
        private readonly string encryptedPassphrase;

        /// <param name="encryptedPassphrase">The passphrase as StringEncryption.Encrypt gave it.</param>
        public LocalEncKey(IInfiniscaleServer infiniscale, string login, string encryptedPassphrase)
        {
            if (infiniscale == null)
                throw new ArgumentNullException(nameof(infiniscale));
            if (string.IsNullOrEmpty(login))
                throw new ArgumentNullException(nameof(login));

            this.infiniscale = infiniscale;
            this.login = login;
            this.encryptedPassphrase = encryptedPassphrase;
        }

        /// <summary>Throws HashVerificationException when the service knows another passphrase.</summary>
        public SecureString GetSecret(CancellationToken token)
        {
            string passphrase;
            try
            {
                passphrase = string.IsNullOrEmpty(encryptedPassphrase) ? null : encryptedPassphrase.Decrypt();
            }
            catch (Exception e) when (e is CryptographicException || e is FormatException)
            {
                throw new CannotRetrieveEncryptionKeyException("The passphrase cannot be read.", e);
            }
            if (string.IsNullOrEmpty(passphrase))
                throw new CannotRetrieveEncryptionKeyException("No passphrase was given for the account's key.");

            var result = infiniscale.VerifyEncryptionKey(EncKeyHash.Compute(login, passphrase), token);
            if (result == null)
                throw new CannotRetrieveEncryptionKeyException("The service did not answer the key check.");
            if (!result.Result)
            {
                if (result.Code == ResultCode.InvalidEncryptionKeyHash)
                    throw new HashVerificationException();
                throw new CannotRetrieveEncryptionKeyException(result.Message ?? result.Code.ToString());
            }

            return passphrase.ToSecureString();
        }
    }
}
