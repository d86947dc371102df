using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>A file to back up could not be opened or read.</summary>
    [Serializable]
    public class FileAccessException : Exception
    {
        public FileAccessException(string path, Exception innerException)
            : base(string.Format("Cannot read file {0}: {1}", path, innerException?.Message), innerException)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
