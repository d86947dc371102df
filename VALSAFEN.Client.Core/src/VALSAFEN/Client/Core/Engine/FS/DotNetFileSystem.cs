/*
 * Implements IFileSystem on System.IO. GetEntry looks for a file first, then a folder, and returns
 * null when it finds neither. EnumerateEntries yields the direct children one at a time. Both go
 * through the ToEntry helpers, which give folders a length of 0. Every member is virtual, and the
 * helpers are protected, so a subclass can change single operations and reuse the conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VALSAFEN.Client.Core.Engine.FS
{
    /// <summary>IFileSystem on System.IO; symbolic links are reported as what they point to.</summary>
    public class DotNetFileSystem : IFileSystem
    {
        public virtual FileEntry GetEntry(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path));

            // A path that names a folder fails file.Exists and falls through to the DirectoryInfo
            // check.
            var file = new FileInfo(path);
            if (file.Exists)
                return ToEntry(file);

            var dir = new DirectoryInfo(path);
            return dir.Exists ? ToEntry(dir) : null;
        }

        public virtual IEnumerable<FileEntry> EnumerateEntries(string folderPath)
        {
            // Because this is an iterator, nothing runs until the caller enumerates. A missing
            // folder therefore throws at the first MoveNext, not at the call.
            foreach (var info in new DirectoryInfo(folderPath).EnumerateFileSystemInfos())
            {
                var file = info as FileInfo;
                yield return file != null ? ToEntry(file) : ToEntry((DirectoryInfo)info);
            }
        }

        public virtual Stream OpenRead(string path)
        {
            // Sharing ReadWrite and Delete lets other programs keep writing to the file, or delete
            // or rename it, while it is being read. 81920 is the buffer size in bytes.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 81920);
        }

        public virtual Stream Create(string path)
        {
            // GetDirectoryName gives an empty string for a bare file name and null for a root. In
            // those cases no folder is made.
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            // FileMode.Create truncates an existing file. FileShare.None keeps others out of the
            // file until the stream is closed.
            return new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 81920);
        }

        public virtual bool FileExists(string path) => File.Exists(path);

        public virtual bool DirectoryExists(string path) => Directory.Exists(path);

        public virtual void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public virtual void DeleteFile(string path) => File.Delete(path);

        public virtual void MoveFile(string sourcePath, string destinationPath) => File.Move(sourcePath, destinationPath);

        public virtual void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) => File.SetLastWriteTimeUtc(path, lastWriteTimeUtc);

        protected static FileEntry ToEntry(FileInfo file)
        {
            long length;
            try
            {
                // Only IOException is caught. FileNotFoundException derives from it, so it also
                // ends with a length of 0.
                length = file.Length;
            }
            catch (IOException)
            {
                // A link to nothing has no length; it stays an entry for the filters to judge.
                length = 0;
            }
            return new FileEntry(file.FullName, true, length, file.LastWriteTimeUtc, file.Attributes);
        }

        protected static FileEntry ToEntry(DirectoryInfo dir)
        {
            return new FileEntry(dir.FullName, false, 0, dir.LastWriteTimeUtc, dir.Attributes);
        }
    }
}
