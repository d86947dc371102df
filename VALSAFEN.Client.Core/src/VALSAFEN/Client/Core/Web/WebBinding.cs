using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;
using VALSAFEN.Contracts.BackupServer.FMS.ProtectService;
using VALSAFEN.Contracts.BackupServer.RDSS;
using VALSAFEN.Contracts.Infiniscale.UMS.UserService;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web
{
    /// <summary>
    /// The URLs of the services, made from the server names the program is given. The account,
    /// central management and e-mail servers are given as base URLs; the backup and upload
    /// servers as host names (with a port if any) or as URLs. A backup server name without a
    /// scheme is reached over https, an upload server name over https only when uploads go over
    /// SSL. Clients are WCF (SOAP 1.2) unless a derived binding makes another kind.
    /// </summary>
    public class WebBinding : IWebBinding
    {
        public const int DefaultTimeoutSec = 30;

        private readonly Dictionary<Type, Func<string>> urls;

        public WebBinding(string infiniscaleServer, string backupServer, string uploadServer,
            string centralManagementServer, string emailServer, bool uploadViaSsl)
        {
            if (string.IsNullOrEmpty(infiniscaleServer))
            {
                throw new ArgumentNullException(nameof(infiniscaleServer));
            }

            InfiniscaleServer = infiniscaleServer.TrimEnd('/');
            BackupServerName = backupServer;
            UploadServerName = string.IsNullOrEmpty(uploadServer) ? backupServer : uploadServer;
            CentralManagementServer = centralManagementServer;
            EmailServer = emailServer;
            UploadViaSsl = uploadViaSsl;

            urls = new Dictionary<Type, Func<string>>
            {
                {typeof(IClientService), () => InfiniscaleServer + "/WebAPI/ClientService/ClientService.asmx"},
                {typeof(IUserService), () => InfiniscaleServer + "/UMS/UserService/UserService.asmx"},
                {typeof(IBackupDataService), () => BackupUrl + "/FMS/BackupDataService/BackupDataService.asmx"},
                {typeof(IProtectService), () => BackupUrl + "/FMS/ProtectService/ProtectService.asmx"},
                {typeof(IProtectSvc), () => BackupUrl + "/RDSS/protect/protect/wsprotect.asmx"},
                {typeof(IRecover), () => BackupUrl + "/RDSS/protect/recovervb/wsrecovervb.asmx"},
                {typeof(IUtilities), () => BackupUrl + "/RDSS/protect/utilities.asmx"},
                {typeof(IParamlist), () => BackupUrl + "/RDSS/protect/paramlist/wsparamlist.asmx"},
                {typeof(IBulkWebMethods), () => BackupUrl + "/RDSS/protect/bulk/bulkwebmethods.asmx"},
            };
        }

        public string InfiniscaleServer { get; }

        public string BackupServerName { get; }

        public string UploadServerName { get; }

        public string CentralManagementServer { get; }

        public string EmailServer { get; }

        public bool UploadViaSsl { get; }

        public string UploadUrl => ToUrl(Required(UploadServerName, "upload"), UploadViaSsl);

        private string BackupUrl => ToUrl(Required(BackupServerName, "backup"), true);

        public string GetUrl<T>()
        {
            Func<string> url;
            if (!urls.TryGetValue(typeof(T), out url))
            {
                throw new NotSupportedException("No service is known for contract " + typeof(T).FullName);
            }

            return url();
        }

        public IWebService<T> CreateWebService<T>(int? timeoutSec = null, int? retryAttempts = null)
        {
            return CreateWebService<T>(new WebParams(GetUrl<T>(), timeoutSec ?? DefaultTimeoutSec), retryAttempts);
        }

        /// <summary>
        /// A WCF client of contract T at wp.Url. The channel makes one attempt per call;
        /// retryAttempts is for derived bindings whose clients retry by themselves.
        /// </summary>
        protected virtual IWebService<T> CreateWebService<T>(WebParams wp, int? retryAttempts)
        {
            return new WebService<T>(wp.Url, MessageVersion.Soap12, wp.TimeoutSec);
        }

        internal static string ToUrl(string server, bool ssl)
        {
            // A name given with its scheme (http://127.0.0.1:8080) is taken as it is.
            var url = server.Contains("://") ? server : (ssl ? "https://" : "http://") + server;
            return url.TrimEnd('/');
        }

        private static string Required(string server, string what)
        {
            if (string.IsNullOrEmpty(server))
            {
                throw new InvalidOperationException("The " + what + " server is not known before sign-in.");
            }

            return server;
        }
    }
}
