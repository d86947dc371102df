/*
 * Answers path questions with the POSIX stat call through Mono.Posix. The existence and type
 * checks return false whenever stat fails, for example on a missing path or a denied lookup.
 * IsDirectory instead throws on a stat failure. The network check is a case-insensitive prefix
 * test on the path string and does not touch the disk.
 */
using System;
using System.Security.AccessControl;
using Mono.Unix;
using Mono.Unix.Native;
using VALSAFEN.Client.Core;

namespace DorbeVex.Client.Mac
{
    public class FileSystemUtilities
    {
        public static readonly string IntermediateRoot = "/Volumes";

        /// <summary>
        /// Matches any path beginning with "/Volumes" in any letter case, for example
        /// "/volumes/share/a.txt".
        /// </summary>
        public static bool IsNetworkResource(string fileName)
        {
            return fileName.StartsWith(IntermediateRoot, StringComparison.OrdinalIgnoreCase);
        }

        public static bool FileExists(string path)
        {
            bool retval = false;

            Stat filestat;
            // stat follows symbolic links, so a link is judged by its target.
            int statResult = Syscall.stat(path, out filestat);
            if (statResult == 0)
            {
                const FilePermissions directoryType = FilePermissions.S_IFDIR;
                // True for any existing entry whose mode lacks the directory bits, so sockets and
                // devices count as files too.
                retval = (filestat.st_mode & directoryType) != directoryType;
            }

            return retval;
        }

        public static bool DirectoryExists(string path)
        {
            bool retval = false;

            Stat filestat;

            int statResult = Syscall.stat(path, out filestat);
            if (statResult == 0)
            {
                const FilePermissions directoryType = FilePermissions.S_IFDIR;
                // Only the S_IFDIR bits are tested here, not the whole S_IFMT type field.
                retval = (filestat.st_mode & directoryType) == directoryType;
            }

            return retval;
        }

        public static bool IsFileRegular(string path)
        {
            bool retval = false;

            Stat filestat;

            int statResult = Syscall.stat(path, out filestat);
            if (statResult == 0)
            {
                // The whole type field is compared: a socket's type shares the regular-file bit.
                const FilePermissions regularFileType = FilePermissions.S_IFREG;
                retval = (filestat.st_mode & FilePermissions.S_IFMT) == regularFileType;
            }

            return retval;
        }

        public static bool IsDirectory(string path)
        {

            Stat filestat;
            // Unlike the checks above, a failed stat raises an exception here instead of returning
            // false.
            UnixMarshal.ThrowExceptionForLastErrorIf(Syscall.stat(path, out filestat));
            const FilePermissions directoryType = FilePermissions.S_IFDIR;
            return (filestat.st_mode & directoryType) == directoryType;
        }
    }
}
