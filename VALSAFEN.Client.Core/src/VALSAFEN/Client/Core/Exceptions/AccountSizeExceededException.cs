using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>The account has no space left for more data.</summary>
    [Serializable]
    public class AccountSizeExceededException : VALSAFENException
    {
        public AccountSizeExceededException()
            : this("The account's space is used up.")
        {
        }

        public AccountSizeExceededException(string message)
            : base(message)
        {
        }
    }
}
