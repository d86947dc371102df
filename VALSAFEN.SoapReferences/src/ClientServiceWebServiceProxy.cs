/*
 * Wraps a client-service URL as a web service whose Channel is a ClientServiceProxy. The proxy is
 * given two factories, one for a SOAP 1.2 WCF service and one for a SOAP reference client, plus an
 * executor factory. All three take the URL and timeout, and the executor factory takes the single
 * cancellation token that Abort fires.
 */
using System;
using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using IWebService = VALSAFEN.Contracts.Shared.IWebService<VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService.IClientService>;

namespace VALSAFEN.SoapReferences {
    public class ClientServiceWebServiceProxy : IWebService, IDisposable {
        private readonly IClientService _channel;
        private readonly int _timeoutSec;
        private readonly string _url;
        private CancellationTokenSource _cancellationSource = new CancellationTokenSource();

        /// <summary>
        /// The URL is parsed into Address only after the proxy is built, so a malformed URL makes
        /// the constructor throw.
        /// </summary>
        public ClientServiceWebServiceProxy(string url, int timeoutSec = 600) {
            _url = url;
            _timeoutSec = timeoutSec;
            _channel = new ClientServiceProxy(CreateWcfService, CreateSoap, new WebExecutorFactory(_cancellationSource.Token));
            Address = new Uri(url);
        }

        /// <summary>
        /// The timeouts are staggered above the base value: with the default 600 they give 600,
        /// 605, 610, 615 and 620 seconds.
        /// </summary>
        public TimeSpan OpenTimeout => TimeSpan.FromSeconds(_timeoutSec);
        public TimeSpan CloseTimeout => TimeSpan.FromSeconds(_timeoutSec + 5);
        public TimeSpan ReceiveTimeout => TimeSpan.FromSeconds(_timeoutSec + 10);
        public TimeSpan SendTimeout => TimeSpan.FromSeconds(_timeoutSec + 15);
        public TimeSpan OperationTimeout => TimeSpan.FromSeconds(_timeoutSec + 20);
        public Uri Address { get; }
        public IClientService Channel => _channel;
        /// <summary>
        /// After Dispose, Cancel throws ObjectDisposedException, so Abort must come before Dispose.
        /// </summary>
        public void Abort() => _cancellationSource.Cancel();
        public void Dispose() => _cancellationSource.Dispose();
        private IWebService CreateWcfService()
            => new VALSAFEN.Contracts.Shared.WebService<IClientService>(_url, System.ServiceModel.Channels.MessageVersion.Soap12, _timeoutSec);
        /// <summary>
        /// The SOAP client's Timeout is in milliseconds, so 600 seconds becomes 600000.
        /// </summary>
        private VALSAFEN.SoapReferences.ClientServiceReference.ClientService CreateSoap()
            => new VALSAFEN.SoapReferences.ClientServiceReference.ClientService(this._url) { Timeout = this._timeoutSec * 1000 };
    }
}
