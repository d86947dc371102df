using System;
using System.Threading;
using Operations.Logger;

namespace VALSAFEN.Client.Core.Recovery.Queue
{
    /// <summary>
    /// Work run by an OperationQueue: it raises OperationExecuting(true) when it starts and
    /// OperationCompleted when it ends (true when it neither failed nor was cancelled). Its main
    /// work counts the items done and keeps the last failure; an operation cancelled before it
    /// starts only completes.
    /// </summary>
    public abstract class BaseOperation
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<BaseOperation>();

        private volatile bool executing;
        private volatile bool cancelled;
        private int succeeded;

        protected BaseOperation(CancellationToken token)
        {
            Token = token;
        }

        protected CancellationToken Token { get; }

        public IOperationProgress OperationProgress { get; set; }

        public event Action<BaseOperation, bool> OperationExecuting;

        public event Action<BaseOperation, bool> OperationCompleted;

        /// <summary>The last failure, of the whole operation or of one of its items.</summary>
        public Exception FailDetails { get; protected set; }

        public bool IsExecuting() => executing;

        public bool IsCancelled() => cancelled || Token.IsCancellationRequested;

        public bool IsFailed() => FailDetails != null;

        public int NumOfSucceededOperations() => succeeded;

        protected void Succeeded() => Interlocked.Increment(ref succeeded);

        internal void Execute()
        {
            if (!IsCancelled())
            {
                executing = true;
                OperationExecuting?.Invoke(this, true);
                OperationProgress?.OperationMainWillStart(this);
                try
                {
                    Main();
                }
                catch (OperationCanceledException)
                {
                    cancelled = true;
                }
                catch (Exception e)
                {
                    log.Error(e, "Operation failed");
                    FailDetails = e;
                }
                executing = false;
                OperationProgress?.OperationMainDidFinish(this, FailDetails);
            }
            OperationCompleted?.Invoke(this, !IsFailed() && !IsCancelled());
        }

        protected abstract void Main();
    }
}
