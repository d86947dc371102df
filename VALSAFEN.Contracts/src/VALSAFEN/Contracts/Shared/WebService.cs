/*
 * Wraps one WCF channel: the constructor builds the binding, factory and channel once, and the
 * timeout properties read back from the factory's binding. Abort and Dispose end both objects,
 * channel first. Dispose closes gracefully when it can and aborts instead on a faulted channel, a
 * CommunicationException or a TimeoutException.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VALSAFEN.Contracts.Shared
{
    /// <summary>
    /// WCF client of contract TChannel: a ChannelFactory over a CustomBinding of text message
    /// encoding (the given SOAP message version) and HTTP or HTTPS transport, chosen by the URL's
    /// scheme. Timeouts step up from timeoutSec like those of the SOAP wrappers: open timeoutSec,
    /// close +5, receive +10, send +15, operation +20 seconds.
    /// </summary>
    public class WebService<TChannel> : IWebService<TChannel>
    {
        /// <summary>
        /// Owns the binding that the timeout properties read. It is closed or aborted after the
        /// channel.
        /// </summary>
        private readonly ChannelFactory<TChannel> _factory;
        private readonly TChannel _channel;

        public WebService(string url, MessageVersion messageVersion, int timeoutSec)
        {
            // A relative or malformed url throws here, before any WCF object is built.
            Address = new Uri(url);

            // The scheme is compared ignoring case; any scheme other than https gets the plain
            // HTTP element.
            var transport = string.Equals(Address.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                ? new HttpsTransportBindingElement()
                : new HttpTransportBindingElement();
            // In buffered mode WCF requires MaxBufferSize to be no larger than
            // MaxReceivedMessageSize, so both are set to the same limit.
            transport.MaxReceivedMessageSize = int.MaxValue;
            transport.MaxBufferSize = int.MaxValue;

            var encoding = new TextMessageEncodingBindingElement(messageVersion, System.Text.Encoding.UTF8);
            encoding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            encoding.ReaderQuotas.MaxArrayLength = int.MaxValue;

            // The transport must be the last element of a CustomBinding, so the encoding comes
            // first. With timeoutSec 30, the timeouts are open 30, close 35, receive 40 and send
            // 45 seconds.
            var binding = new CustomBinding(encoding, transport)
            {
                OpenTimeout = TimeSpan.FromSeconds(timeoutSec),
                CloseTimeout = TimeSpan.FromSeconds(timeoutSec + 5),
                ReceiveTimeout = TimeSpan.FromSeconds(timeoutSec + 10),
                SendTimeout = TimeSpan.FromSeconds(timeoutSec + 15),
            };

            _factory = new ChannelFactory<TChannel>(binding, new EndpointAddress(Address));
            // The proxy also implements IContextChannel and ICommunicationObject, which the casts
            // here and in Abort and Dispose rely on.
            _channel = _factory.CreateChannel();
            ((IContextChannel)_channel).OperationTimeout = OperationTimeout;
        }

        public TimeSpan OpenTimeout => _factory.Endpoint.Binding.OpenTimeout;

        public TimeSpan CloseTimeout => _factory.Endpoint.Binding.CloseTimeout;

        public TimeSpan ReceiveTimeout => _factory.Endpoint.Binding.ReceiveTimeout;

        public TimeSpan SendTimeout => _factory.Endpoint.Binding.SendTimeout;

        /// <summary>
        /// This adds 5 to the send timeout, which gives timeoutSec + 20; with 30, the operation
        /// timeout is 50 seconds.
        /// </summary>
        public TimeSpan OperationTimeout => _factory.Endpoint.Binding.SendTimeout + TimeSpan.FromSeconds(5);

        public Uri Address { get; }

        public TChannel Channel => _channel;

        public void Abort()
        {
            ((ICommunicationObject)_channel).Abort();
            // The factory is aborted after its channel, matching the order Dispose uses when it
            // closes.
            _factory.Abort();
        }

        public void Dispose()
        {
            var channel = (ICommunicationObject)_channel;
            // A faulted channel cannot be closed, only aborted.
            if (channel.State == CommunicationState.Faulted)
            {
                // This returns at once so that Close is never tried on the faulted channel.
                Abort();
                return;
            }

            try
            {
                // Close is bounded by CloseTimeout. If it fails, the handlers below abort both
                // objects, and exceptions of other types propagate.
                channel.Close();
                _factory.Close();
            }
            catch (CommunicationException)
            {
                Abort();
            }
            catch (TimeoutException)
            {
                Abort();
            }
        }
    }
}
