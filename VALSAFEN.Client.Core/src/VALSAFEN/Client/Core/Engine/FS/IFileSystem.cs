using System;
using System.Collections.Generic;
using System.IO;

namespace VALSAFEN.Client.Core.Engine.FS
{
    /// <summary>
    /// The file system as backup and recovery use it; each platform gives its own.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>The file or folder at the path, or null when there is none.</summary>
        FileEntry GetEntry(string path);

        /// <summary>The files and folders directly inside a folder.</summary>
        IEnumerable<FileEntry> EnumerateEntries(string folderPath);

        Stream OpenRead(string path);

        /// <summary>Creates or truncates the file, making its folder when missing.</summary>
        Stream Create(string path);

        bool FileExists(string path);

        bool DirectoryExists(string path);

        void CreateDirectory(string path);

        void DeleteFile(string path);

        void MoveFile(string sourcePath, string destinationPath);

        void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc);
    }
}
