/*
 * Filter that rejects only file entries whose file-system attributes report a socket; directories
 * and other non-file entries pass without a lookup.
 */
using System;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Filters;
using Foundation;

namespace VALSAFEN.Client.Mac
{
    public class FileIsNotSocket : Filter
    {
        private NSFileManager _fileManager;
        public FileIsNotSocket(NSFileManager fileManager = null)
        {
            // Callers may inject a file manager; otherwise a new one is created here.
            _fileManager = fileManager ?? new NSFileManager();
        }
        public override bool SatisfiedWith(FileEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }
            if (!entry.IsFile)
            {
                return true;
            }
            // If the attributes or their type come back null, the entry is accepted.
            var attributes = _fileManager.GetAttributes(entry.Path);
            if (attributes != null
                && attributes.Type != null
                && attributes.Type == NSFileType.Socket)
            {
                return false;
            }
            return true;
        }
    }
}
