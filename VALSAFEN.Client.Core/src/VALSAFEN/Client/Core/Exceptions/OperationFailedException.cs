using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>A call to the service failed on its way (connection, transport), not by the service's answer.</summary>
    [Serializable]
    public class OperationFailedException : VALSAFENException
    {
        public OperationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
