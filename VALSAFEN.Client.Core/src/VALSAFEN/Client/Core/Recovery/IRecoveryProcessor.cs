using System.Security;
using System.Threading;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;

namespace VALSAFEN.Client.Core.Recovery
{
    /// <summary>Writes one version of a backed-up file to a place on disk.</summary>
    public interface IRecoveryProcessor
    {
        /// <summary>
        /// Downloads the version's data, decrypts it with the secret and writes it to destPath. When
        /// something is there already the resolver decides; returns false when the file was skipped.
        /// CancelOperations ends in OperationCanceledException.
        /// </summary>
        bool Recover(IRecoverServer server, FileVersion version, SecureString secret, string destPath, IOverrideFileResolver resolver, CancellationToken token);
    }
}
