/*
 * Wraps a generated SOAP HTTP proxy as an IWebService, setting its URL and timeout at
 * construction. It exposes the proxy itself as the channel and passes Abort and Dispose through to
 * it.
 */
using System;
using System.Web.Services.Protocols;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.SoapReferences
{
    public class SoapWebService<TChannel, TSoapHttpClientProtocol> : IWebService<TChannel>, IDisposable
        where TSoapHttpClientProtocol : SoapHttpClientProtocol, TChannel, new()
    {
        private readonly TSoapHttpClientProtocol _soapHttpClientProtocol;
        private readonly int _timeoutSec;

        public SoapWebService(string url, int timeoutSec)
        {
            _timeoutSec = timeoutSec;
            // SoapHttpClientProtocol.Timeout is in milliseconds, so 30 seconds becomes 30000.
            _soapHttpClientProtocol = new TSoapHttpClientProtocol {Url = url, Timeout = timeoutSec * 1000};
            Address = new Uri(_soapHttpClientProtocol.Url);
        }

        /// <summary>
        /// These values are only reported and step up by five seconds each; for 30 seconds, open
        /// 30, close 35, receive 40, send 45, operation 50.
        /// </summary>
        public TimeSpan OpenTimeout => TimeSpan.FromSeconds(_timeoutSec);

        public TimeSpan CloseTimeout => TimeSpan.FromSeconds(_timeoutSec + 5);

        public TimeSpan ReceiveTimeout => TimeSpan.FromSeconds(_timeoutSec + 10);

        public TimeSpan SendTimeout => TimeSpan.FromSeconds(_timeoutSec + 15);

        public TimeSpan OperationTimeout => TimeSpan.FromSeconds(_timeoutSec + 20);

        public Uri Address { get; }

        public TChannel Channel => _soapHttpClientProtocol;

        public void Abort()
        {
            _soapHttpClientProtocol.Abort();
        }

        public void Dispose()
        {
            _soapHttpClientProtocol.Dispose();
        }
    }
}
