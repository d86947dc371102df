/*
 * Checks WebExecutor's retry rules with a fake call in place of a request. A factory gives each
 * executor a token, an attempt count and a zero delay. Connection failures and timeouts are
 * retried until the attempts are used up. A service fault is thrown after one call. Cancelling
 * during a call ends the retries with an OperationCanceledException that wraps the call's error.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using Xunit;

namespace VALSAFEN.Tests.Web
{
    public class WebExecutorTests
    {
        /// <summary>
        /// The zero delay keeps the retries from waiting.
        /// </summary>
        private static WebExecutor Executor(CancellationToken token, int attempts = 3)
            => new WebExecutorFactory(token, attempts, TimeSpan.Zero).CreateExecutor();

        [Fact]
        public void TransportErrorsAreRetriedUntilTheCallSucceeds()
        {
            var calls = 0;
            var result = Executor(CancellationToken.None).Execute("http://127.0.0.1/x", null, () =>
            {
                // Calls 1 and 2 throw ConnectFailure, and call 3 returns "ok", within the three
                // attempts.
                if (++calls < 3)
                    throw new WebException("refused", WebExceptionStatus.ConnectFailure);
                return "ok";
            }, null);

            Assert.Equal("ok", result);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void TimeoutsUseUpTheAttemptsAndTheLastOneIsThrown()
        {
            var calls = 0;
            // With two attempts, t1 is retried and t2 is thrown as it stands.
            var e = Assert.Throws<TimeoutException>(() => Executor(CancellationToken.None, 2)
                .Execute<int>("http://127.0.0.1/x", "Op", () => throw new TimeoutException("t" + ++calls), null));

            Assert.Equal(2, calls);
            Assert.Equal("t2", e.Message);
        }

        [Fact]
        public void AnswersOfTheServiceAreNotRetried()
        {
            var calls = 0;
            // A FaultException is an answer from the service, so it is thrown after one call.
            Assert.Throws<FaultException>(() => Executor(CancellationToken.None)
                .Execute<int>("http://127.0.0.1/x", null, () => { calls++; throw new FaultException("refused"); }, null));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void CancellingDuringACallStopsTheRetries()
        {
            using (var cancel = new CancellationTokenSource())
            {
                var calls = 0;
                // Assert.Throws needs exactly OperationCanceledException, and the
                // CommunicationException the call threw is kept as its inner exception.
                var e = Assert.Throws<OperationCanceledException>(() => Executor(cancel.Token).Execute<int>("http://127.0.0.1/x", null, () =>
                {
                    calls++;
                    cancel.Cancel();
                    throw new CommunicationException("aborted");
                }, null));

                Assert.Equal(1, calls);
                Assert.IsType<CommunicationException>(e.InnerException);
            }
        }
    }
}
