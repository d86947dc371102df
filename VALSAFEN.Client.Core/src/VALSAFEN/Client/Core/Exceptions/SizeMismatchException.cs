using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>The service did not receive an uploaded file whole; the file goes up next time.</summary>
    [Serializable]
    public class SizeMismatchException : Exception
    {
        public SizeMismatchException(string message)
            : base(message)
        {
        }
    }
}
