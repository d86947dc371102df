// Stand-in for the online backup service: the HTTP server on 127.0.0.1. A request with a SOAP action goes
// to the WCF or ASMX dispatcher (whichever knows that action, SOAP 1.2 preferring WCF and SOAP 1.1 ASMX);
// any other request goes to the raw handlers (file data upload/download), in their order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ServiceStandIn.Soap;

namespace ServiceStandIn.Hosting
{
    /// <summary>A handler of plain HTTP requests (not SOAP), such as the upload of file data.</summary>
    public interface IRawHandler
    {
        /// <summary>Answers the request and returns true, or returns false when it is not its own.</summary>
        bool TryHandle(HttpListenerContext context);
    }

    public sealed class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly AsmxDispatcher _asmx;
        private readonly WcfDispatcher _wcf;
        private readonly IReadOnlyList<IRawHandler> _raw;
        private readonly StandInLog _log;
        private Thread _thread;
        private volatile bool _stopping;

        public StandInServer(int port, AsmxDispatcher asmx, WcfDispatcher wcf, IEnumerable<IRawHandler> raw, StandInLog log)
        {
            Port = port;
            _asmx = asmx;
            _wcf = wcf;
            _raw = (raw ?? Enumerable.Empty<IRawHandler>()).ToList();
            _log = log;
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public int Port { get; }

        /// <summary>http://127.0.0.1:port, with no trailing slash: what the program takes as its server names.</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "stand-in listener" };
            _thread.Start();
            _log.Info("Service stand-in listening on {0}/", BaseUrl);
        }

        private void Loop()
        {
            while (!_stopping)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (_stopping)
                {
                    return;
                }
                catch (HttpListenerException ex)
                {
                    _log.Info("Listener error: {0}", ex.Message);
                    continue;
                }
                Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var contentType = request.ContentType ?? string.Empty;
                var soapAction = request.Headers["SOAPAction"];
                var isSoap = request.HttpMethod == "POST"
                             && (soapAction != null || contentType.StartsWith("application/soap+xml", StringComparison.OrdinalIgnoreCase));
                if (isSoap)
                {
                    var call = new SoapCall(request.Url.AbsolutePath, contentType, soapAction, ReadAll(request.InputStream));
                    Send(response, ServeSoap(call));
                    return;
                }
                foreach (var handler in _raw)
                    if (handler.TryHandle(context))
                        return;
                _log.Info("{0} {1}: not served", request.HttpMethod, request.Url.PathAndQuery);
                response.StatusCode = 404;
                response.Close();
            }
            catch (Exception ex)
            {
                _log.Info("{0} {1} failed: {2}", request.HttpMethod, request.Url.PathAndQuery, ex);
                try
                {
                    response.StatusCode = 500;
                    response.Close();
                }
                catch (Exception)
                {
                    // The client has gone; nothing left to answer.
                }
            }
        }

        private SoapReply ServeSoap(SoapCall call)
        {
            var wcf = _wcf.Find(call);
            var asmx = _asmx.Find(call);
            // When WCF and ASMX both know an action, the SOAP version alone picks the dispatcher:
            // a SOAP 1.1 call goes to WCF only when ASMX knows nothing for that action. The
            // request path plays no part in this choice, whereas ASP.NET and WCF hosting choose
            // the service by the request URL before looking at the action.
            if (wcf != null && (call.IsSoap12 || asmx == null))
            {
                _log.Info("WCF  {0} {1}", call.Path, wcf);
                return _wcf.Serve(wcf, call);
            }
            if (asmx != null)
            {
                _log.Info("ASMX {0} {1}", call.Path, asmx);
                return _asmx.Serve(asmx, call);
            }
            _log.Info("Unknown SOAP action [{0}] on {1}", call.Action, call.Path);
            var message = "The service stand-in knows no operation with action '" + call.Action + "'.";
            return call.IsSoap12 ? WcfDispatcher.Fault(call, message) : AsmxDispatcher.Fault(message);
        }

        private static void Send(HttpListenerResponse response, SoapReply reply)
        {
            response.StatusCode = reply.StatusCode;
            if (reply.ContentType != null)
                response.ContentType = reply.ContentType;
            response.ContentLength64 = reply.Body.Length;
            response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            response.Close();
        }

        private static byte[] ReadAll(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }

        public void Dispose()
        {
            _stopping = true;
            try
            {
                _listener.Stop();
                _listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            _thread?.Join(2000);
        }
    }
}
