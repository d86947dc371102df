using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>The account has no space left for more data.</summary>
    [Serializable]
    public class AccountSizeExceededException : VALSAFENException
    {
        public AccountSizeExceededException(string message)
            : base(message)
        {
        }
    }
}
