using System;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>The service does not know the hash of the given key: a wrong passphrase.</summary>
    [Serializable]
    public class HashVerificationException : Exception
    {
        public HashVerificationException()
            : base("The encryption key does not match the one of the account.")
        {
        }

        public HashVerificationException(string message)
            : base(message)
        {
        }
    }
}
