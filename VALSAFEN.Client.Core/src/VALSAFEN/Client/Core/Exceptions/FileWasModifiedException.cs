using System;

namespace VALSAFEN.Client.Core.Exceptions
{
    /// <summary>A file changed while it was being read for backup; it goes up next time.</summary>
    [Serializable]
    public class FileWasModifiedException : Exception
    {
        public FileWasModifiedException(string path)
            : base(string.Format("File {0} was modified while it was backed up", path))
        {
            Path = path;
        }

        public string Path { get; }
    }
}
