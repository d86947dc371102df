using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.Threading;
using Operations.Logger;

namespace VALSAFEN.Client.Core.Helpers
{
    /// <summary>
    /// Runs one web call: again after a transport error (no answer, a broken connection, a
    /// timeout) up to the number of attempts, waiting between attempts; at once no more when the
    /// call is cancelled. An answer of the service, a fault included, is never retried.
    /// </summary>
    public class WebExecutor
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<WebExecutor>();

        private readonly int attempts;
        private readonly TimeSpan retryDelay;

        public WebExecutor(CancellationToken cancel, int attempts, TimeSpan retryDelay)
        {
            Cancel = cancel;
            this.attempts = attempts;
            this.retryDelay = retryDelay;
        }

        /// <summary>
        /// Cancelled when the call must stop; callers register on it to abort the channel of a
        /// call in progress.
        /// </summary>
        public CancellationToken Cancel { get; }

        /// <summary>
        /// Runs call and returns its result. The last error is thrown as it is once the attempts
        /// are used up or when it is not a transport error; after cancellation an
        /// OperationCanceledException is thrown with the call's error inside.
        /// </summary>
        /// <param name="url">The endpoint, for the log.</param>
        /// <param name="operation">Name of the call for the log; null logs only the URL.</param>
        /// <param name="call">The call; it runs once per attempt.</param>
        /// <param name="isTransient">Tells which errors are worth another attempt; null uses
        /// <see cref="IsTransportError"/>.</param>
        public TResult Execute<TResult>(string url, string operation, Func<TResult> call, Func<Exception, bool> isTransient)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }

            var transient = isTransient ?? IsTransportError;
            var what = operation == null ? url : operation + " at " + url;

            for (var attempt = 1; ; attempt++)
            {
                Cancel.ThrowIfCancellationRequested();
                try
                {
                    // Mono's HttpWebRequest resumes its own awaits on the caller's
                    // SynchronizationContext: a UI thread blocked in this call would wait for
                    // itself until the timeout. The call runs with none.
                    var context = SynchronizationContext.Current;
                    SynchronizationContext.SetSynchronizationContext(null);
                    TResult result;
                    try { result = call(); } finally { SynchronizationContext.SetSynchronizationContext(context); }
                    Internet.ConnectionManager.I.Connected(url);
                    return result;
                }
                catch (Exception e)
                {
                    if (Cancel.IsCancellationRequested)
                    {
                        throw new OperationCanceledException("The web call was cancelled: " + what, e, Cancel);
                    }

                    if (IsTransportError(e))
                    {
                        Internet.ConnectionManager.I.Disconnected(url);
                    }

                    if (attempt >= attempts || !transient(e))
                    {
                        log.Warn(e, "Web call failed: {0} (attempt {1} of {2})", what, attempt, attempts);
                        ExceptionDispatchInfo.Capture(e).Throw();
                    }

                    log.Info("Web call failed, will retry: {0} (attempt {1} of {2}): {3}", what, attempt, attempts, e.Message);
                }

                // Waits, but wakes at once when the call is cancelled.
                if (Cancel.WaitHandle.WaitOne(retryDelay))
                {
                    Cancel.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// True for errors of the way to the service: no connection, a broken or timed-out
        /// connection, an HTTP error of the server side (5xx). False for the service's own
        /// answers: SOAP faults, HTTP client errors (4xx), and everything else.
        /// </summary>
        public static bool IsTransportError(Exception e)
        {
            switch (e)
            {
                case FaultException _:
                    return false;
                case WebException web:
                    if (web.Status == WebExceptionStatus.ProtocolError)
                    {
                        var response = web.Response as HttpWebResponse;
                        return response == null || (int)response.StatusCode >= 500;
                    }
                    return web.Status != WebExceptionStatus.TrustFailure;
                case CommunicationException _:
                case TimeoutException _:
                case SocketException _:
                case IOException _:
                    return true;
                default:
                    return false;
            }
        }
    }
}
