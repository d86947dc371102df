using System.Threading;
using System.Threading.Tasks;

namespace VALSAFEN.Client.Core.Recovery.Queue
{
    /// <summary>Runs the operations added, at most maxConcurrent at a time, in the order added.</summary>
    public class OperationQueue
    {
        private readonly SemaphoreSlim slots;
        private int pending;

        public OperationQueue(int maxConcurrent)
        {
            slots = new SemaphoreSlim(maxConcurrent < 1 ? 1 : maxConcurrent);
        }

        public void AddOperation(BaseOperation operation)
        {
            Interlocked.Increment(ref pending);
            slots.WaitAsync().ContinueWith(_ =>
            {
                try
                {
                    operation.Execute();
                }
                finally
                {
                    slots.Release();
                    Interlocked.Decrement(ref pending);
                }
            }, TaskScheduler.Default);
        }

        /// <summary>True when no operation waits or runs.</summary>
        public bool IsIdle() => Volatile.Read(ref pending) == 0;
    }
}
