using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>Base of the program's own errors, whose message is meant for the user.</summary>
    [Serializable]
    public class VALSAFENException : Exception
    {
        public VALSAFENException(string message)
            : base(message)
        {
        }

        public VALSAFENException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
