using System;

namespace VALSAFEN.Client.Core.Recovery.Queue
{
    /// <summary>Hears how an operation's main work goes.</summary>
    public interface IOperationProgress
    {
        void OperationMainWillStart(BaseOperation operation);

        void OperationMainDidMakeProgress(BaseOperation operation, long current, long total);

        /// <summary>ex is the failure, or null.</summary>
        void OperationMainDidFinish(BaseOperation operation, Exception ex);
    }
}
