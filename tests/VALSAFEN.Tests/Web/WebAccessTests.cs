/*
 * Checks that WebAccess failures are classed as transport errors when no service listens, for both
 * the SOAP sign-in and the security-code request. It also checks that a token cancelled in advance
 * ends the call with a cancellation instead.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.SoapReferences;
using Xunit;

namespace VALSAFEN.Tests.Web
{
    public class WebAccessTests
    {
        /// <summary>A binding to a port on which nothing listens.</summary>
        private static WebAccess Unreachable()
        {
            // Port 0 makes the OS pick a free port. Stopping the listener leaves that port with
            // nothing behind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return WebAccess.New(new SoapWebBinding("http://127.0.0.1:" + port, null, null, null, null, false));
        }

        private static readonly Credentials User = new Credentials { Login = "user@example.com", Password = "secret" };

        [Fact]
        public void SignInOverSoapEndsInATransportErrorWhenTheServiceIsDown()
        {
            var e = Record.Exception(() => Unreachable().GetAccountInfo(User, new Report.App(), null, CancellationToken.None));

            // On failure the message shows the full exception, so the actual type can be seen.
            Assert.True(WebExecutor.IsTransportError(e), e.ToString());
        }

        [Fact]
        public void SecurityCodeRequestOverWcfEndsInATransportErrorWhenTheServiceIsDown()
        {
            var e = Record.Exception(() => Unreachable().RequestPin(User, CancellationToken.None));

            Assert.True(WebExecutor.IsTransportError(e), e.ToString());
        }

        [Fact]
        public void ACancelledCallDoesNotReachTheService()
        {
            using (var cancel = new CancellationTokenSource())
            {
                cancel.Cancel();
                // ThrowsAny also accepts subclasses such as TaskCanceledException.
                Assert.ThrowsAny<OperationCanceledException>(() => Unreachable().GetAccountInfo(User, new Report.App(), null, cancel.Token));
            }
        }
    }
}
