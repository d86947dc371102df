using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web
{
    /// <summary>
    /// Where the services of the online backup service are: the URL of each service contract and
    /// the servers the account's data goes to.
    /// </summary>
    public interface IWebBinding
    {
        /// <summary>Base URL of the account service (sign-in, sign-up, settings).</summary>
        string InfiniscaleServer { get; }

        /// <summary>The account's backup server, or null before sign-in.</summary>
        string BackupServerName { get; }

        /// <summary>The server file data is uploaded to: the upload server, else the backup server.</summary>
        string UploadServerName { get; }

        /// <summary>URL of the upload server; https when uploads go over SSL.</summary>
        string UploadUrl { get; }

        string CentralManagementServer { get; }

        string EmailServer { get; }

        bool UploadViaSsl { get; }

        /// <summary>URL of the service that implements contract T.</summary>
        string GetUrl<T>();

        /// <summary>
        /// A client of the service that implements contract T, with calls timing out after
        /// timeoutSec (the binding's default when null).
        /// </summary>
        IWebService<T> CreateWebService<T>(int? timeoutSec = null, int? retryAttempts = null);
    }
}
