/*
 * Represents one protect.db row as a mutable object whose path is kept as a folder and a file
 * name. ForPath and Split turn a full path into that pair, and FullPath joins it back, so
 * "/doc.txt" splits into ("/", "doc.txt") and rejoins without a doubled slash.
 */
using System;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;

namespace VALSAFEN.Client.Core.DB.Repositories.Protect
{
    public class ProtectRecord : IProtectRecord
    {
        public ProtectRecord()
        {
        }

        /// <summary>
        /// Copies every property, id included. ProtectRepository.Save copies the caller's record
        /// this way, so setting the saved id leaves the caller's object unchanged.
        /// </summary>
        public ProtectRecord(IProtectRecord other)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            Id = other.Id;
            FolderPath = other.FolderPath;
            FileName = other.FileName;
            Size = other.Size;
            Modified = other.Modified;
            Fingerprint = other.Fingerprint;
            ProtectedOn = other.ProtectedOn;
            DeleteDate = other.DeleteDate;
        }

        /// <summary>A record for the file at the path, split into folder and name.</summary>
        public static ProtectRecord ForPath(string fullPath)
        {
            var split = Split(fullPath);
            return new ProtectRecord { FolderPath = split.Item1, FileName = split.Item2 };
        }

        public long Id { get; set; }
        public string FolderPath { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// An empty folder, as Split gives for "doc.txt", yields "/doc.txt".
        /// </summary>
        public string FullPath => FolderPath == "/" ? "/" + FileName : FolderPath + "/" + FileName;
        public long Size { get; set; }
        public DateTime Modified { get; set; }
        public string Fingerprint { get; set; }
        public DateTime? ProtectedOn { get; set; }
        public DateTime? DeleteDate { get; set; }

        /// <summary>"/Users/a/doc.txt" gives ("/Users/a", "doc.txt"), "/doc.txt" gives ("/", "doc.txt").</summary>
        public static Tuple<string, string> Split(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath))
                throw new ArgumentNullException(nameof(fullPath));

            // Trailing slashes are dropped first, so "/Users/a/" gives ("/Users", "a"), and "/"
            // alone gives ("", "").
            var path = fullPath.TrimEnd('/');
            var slash = path.LastIndexOf('/');
            var folder = slash < 0 ? string.Empty : slash == 0 ? "/" : path.Substring(0, slash);
            return Tuple.Create(folder, path.Substring(slash + 1));
        }

        public override string ToString() => FullPath;
    }
}
