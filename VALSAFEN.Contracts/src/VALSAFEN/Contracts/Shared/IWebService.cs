using System;

namespace VALSAFEN.Contracts.Shared
{
    /// <summary>
    /// A channel to one service endpoint together with the timeouts it was opened with. Abort
    /// ends a call in progress; disposing releases the channel.
    /// </summary>
    public interface IWebService<out TChannel> : IDisposable
    {
        TimeSpan OpenTimeout { get; }

        TimeSpan CloseTimeout { get; }

        TimeSpan ReceiveTimeout { get; }

        TimeSpan SendTimeout { get; }

        TimeSpan OperationTimeout { get; }

        Uri Address { get; }

        TChannel Channel { get; }

        void Abort();
    }
}
