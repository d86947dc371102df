using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>The local disk has too little free space for a file of FileSize bytes.</summary>
    [Serializable]
    public class NotEnoughSpaceException : VALSAFENException
    {
        public NotEnoughSpaceException(string path, long fileSize)
            : base(string.Format("Not enough disk space for {0} ({1} bytes)", path, fileSize))
        {
            Path = path;
            FileSize = fileSize;
        }

        public string Path { get; }

        public long FileSize { get; }
    }
}
