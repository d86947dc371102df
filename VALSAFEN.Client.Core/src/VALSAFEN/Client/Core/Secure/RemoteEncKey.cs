using System;
using System.Security;
using System.Threading;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Web;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// The key the service keeps for the account (any account but UltraSafeMAX, whose key never
    /// leaves the user).
    /// </summary>
    public class RemoteEncKey : IEncKey
    {
        private readonly IBackupServer backupServer;

        public RemoteEncKey(IBackupServer backupServer)
        {
            if (backupServer == null)
                throw new ArgumentNullException(nameof(backupServer));
            this.backupServer = backupServer;
        }

        public SecureString GetSecret(CancellationToken token)
        {
            var key = backupServer.GetEncryptionKey(token);
            if (string.IsNullOrEmpty(key))
                throw new CannotRetrieveEncryptionKeyException("The service gave no encryption key for the account.");
            return key.ToSecureString();
        }
    }
}
