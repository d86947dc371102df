using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>No encryption key could be had for the account, so nothing can be encrypted.</summary>
    [Serializable]
    public class CannotRetrieveEncryptionKeyException : Exception
    {
        public CannotRetrieveEncryptionKeyException(string message)
            : base(message)
        {
        }

        public CannotRetrieveEncryptionKeyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
