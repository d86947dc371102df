using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>A snapshot of a volume, to read files in use from, could not be made.</summary>
    [Serializable]
    public class SnapshotCreationException : VALSAFENException
    {
        public SnapshotCreationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
