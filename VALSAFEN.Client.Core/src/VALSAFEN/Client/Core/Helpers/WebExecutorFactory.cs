using System;
using System.Threading;

namespace VALSAFEN.Client.Core.Helpers
{
    /// <summary>
    /// Makes the executors of web calls. Every executor shares the factory's cancellation token,
    /// so cancelling it stops the calls in progress and the retries still to come.
    /// </summary>
    public class WebExecutorFactory
    {
        /// <summary>Attempts of one call, the first included.</summary>
        public const int DefaultAttempts = 3;

        public static readonly TimeSpan DefaultRetryDelay = TimeSpan.FromSeconds(2);

        public WebExecutorFactory(CancellationToken cancel)
            : this(cancel, DefaultAttempts, DefaultRetryDelay)
        {
        }

        public WebExecutorFactory(CancellationToken cancel, int attempts, TimeSpan retryDelay)
        {
            if (attempts < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(attempts));
            }

            Cancel = cancel;
            Attempts = attempts;
            RetryDelay = retryDelay;
        }

        public CancellationToken Cancel { get; }

        public int Attempts { get; }

        public TimeSpan RetryDelay { get; }

        /// <summary>A new executor for one call; executors keep no state between calls.</summary>
        public WebExecutor CreateExecutor()
        {
            return new WebExecutor(Cancel, Attempts, RetryDelay);
        }
    }
}
