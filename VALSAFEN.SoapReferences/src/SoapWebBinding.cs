/*
 * Resolves a contract interface type to a concrete web service client. Each known SOAP contract is
 * paired with its generated proxy class and wrapped in a SoapWebService built from the endpoint's
 * URL and timeout. The client-service contract gets its own proxy, and every other type is handed
 * to the base binding.
 */
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;
using VALSAFEN.Contracts.BackupServer.FMS.ProtectService;
using VALSAFEN.Contracts.BackupServer.RDSS;
using VALSAFEN.Contracts.Infiniscale.UMS.UserService;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Contracts.Shared;
using VALSAFEN.SoapReferences.BackupDataServiceReference;
using VALSAFEN.SoapReferences.BulkWebMethodsReference;
using VALSAFEN.SoapReferences.ProtectServiceReference;
using VALSAFEN.SoapReferences.RecoverReference;
using VALSAFEN.SoapReferences.UserServiceReference;
using VALSAFEN.SoapReferences.UtilitiesReference;
using VALSAFEN.SoapReferences.WsParamListReference;
using VALSAFEN.SoapReferences.WsProtectReference;

namespace VALSAFEN.SoapReferences
{
    public class SoapWebBinding : WebBinding
    {
        /// <summary>
        /// Passes the server addresses and SSL flag to the base binding unchanged; only client
        /// creation differs.
        /// </summary>
        public SoapWebBinding(string pelnotiaServer, string backupServer, string uploadServer,
            string centralManagementServer, string emailServer, bool uploadViaSsl)
            : base(pelnotiaServer, backupServer, uploadServer, centralManagementServer, emailServer,
                uploadViaSsl)
        {
        }

        /// <summary>
        /// T is matched by exact type equality, so an interface deriving from one of these
        /// contracts falls through to the base. retryAttempts reaches only that fallback; the
        /// clients built here get just the URL and the timeout in seconds.
        /// </summary>
        protected override IWebService<T> CreateWebService<T>(WebParams wp, int? retryAttempts)
        {
            // The cast goes through object because the compiler cannot convert a closed
            // SoapWebService type to IWebService<T> for an open T. It succeeds at runtime because
            // T equals the channel type just checked.
            if (typeof(IProtectSvc) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IProtectSvc, WsProtect>(wp.Url, wp.TimeoutSec);

            if (typeof(IParamlist) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IParamlist, WsParamList1>(wp.Url, wp.TimeoutSec);

            if (typeof(IProtectService) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IProtectService, ProtectService>(wp.Url, wp.TimeoutSec);

            if (typeof(IBulkWebMethods) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IBulkWebMethods, BulkWebMethods>(wp.Url, wp.TimeoutSec);

            if (typeof(IRecover) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IRecover, WsRecoverVB>(wp.Url, wp.TimeoutSec);

            if (typeof(IBackupDataService) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IBackupDataService, BackupDataService>(wp.Url, wp.TimeoutSec);

            if (typeof(IUtilities) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IUtilities, Utilities>(wp.Url, wp.TimeoutSec);

            if (typeof(IUserService) == typeof(T))
                return (IWebService<T>)(object)new SoapWebService<IUserService, UserService>(wp.Url, wp.TimeoutSec);

            // This contract is not wrapped in SoapWebService and gets a dedicated proxy instead,
            // built from the same URL and timeout.
            if (typeof(IClientService) == typeof(T))
                return (IWebService<T>)(object)new ClientServiceWebServiceProxy(wp.Url, wp.TimeoutSec);

            // Fall back on base implementation
            return base.CreateWebService<T>(wp, retryAttempts);
        }
    }
}
