// Stand-in for the online backup service: the backed-up files of each account and computer (system name),
// with every upload kept as a new version.
//   <data>/uploads/<login>/<id>.part|.up                  file data received, not yet registered
//   <data>/accounts/<login>/systems/<system>/index.xml    files, versions and the log of deleted files
//   <data>/accounts/<login>/systems/<system>/data/<version id>.vsf   the (client-encrypted) data of a version
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ServiceStandIn.Accounts;

namespace ServiceStandIn.Backup
{
    public sealed class StoredVersion
    {
        [XmlAttribute] public long Id { get; set; }
        [XmlAttribute] public long Size { get; set; }
        [XmlAttribute] public long StoredSize { get; set; }
        [XmlAttribute] public DateTime ModifiedUtc { get; set; }
        [XmlAttribute] public DateTime ProtectedUtc { get; set; }
        [XmlAttribute] public string Hash { get; set; }
        [XmlAttribute] public int Crc { get; set; }
        [XmlAttribute] public string ServerFolderPath { get; set; }
        [XmlAttribute] public string ServerFileName { get; set; }
    }

    public sealed class StoredFile
    {
        [XmlAttribute] public long Id { get; set; }
        [XmlAttribute] public string FolderPath { get; set; }
        [XmlAttribute] public string FileName { get; set; }
        [XmlElement("Version")] public List<StoredVersion> Versions { get; set; } = new List<StoredVersion>();

        public string FullPath => FolderPath == "/" ? "/" + FileName : FolderPath + "/" + FileName;
        public StoredVersion Latest => Versions.OrderBy(v => v.ProtectedUtc).ThenBy(v => v.Id).LastOrDefault();
    }

    public sealed class DeletedFile
    {
        [XmlAttribute] public long Id { get; set; }
        [XmlAttribute] public string FolderPath { get; set; }
        [XmlAttribute] public string FileName { get; set; }
        [XmlAttribute] public DateTime DeletedUtc { get; set; }
    }

    [XmlRoot("System")]
    public sealed class StoredSystem
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public long NextId { get; set; } = 1;
        [XmlElement("File")] public List<StoredFile> Files { get; set; } = new List<StoredFile>();
        [XmlElement("Deleted")] public List<DeletedFile> Deleted { get; set; } = new List<DeletedFile>();
    }

    public sealed class FileStore
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(StoredSystem));
        private readonly DataFolder _folder;
        private readonly object _sync = new object();

        public FileStore(DataFolder folder)
        {
            _folder = folder;
        }

        public string UploadFolder(string login) => Path.Combine(_folder.Root, "uploads", DataFolder.SafeName(login.ToLowerInvariant()));

        private string SystemsFolder(string login) => Path.Combine(_folder.AccountFolder(login), "systems");

        private string SystemFolder(string login, string system) => Path.Combine(SystemsFolder(login), DataFolder.SafeName(system));

        public void WriteChunk(string login, string id, long offset, Stream data)
        {
            var folder = UploadFolder(login);
            Directory.CreateDirectory(folder);
            using (var file = new FileStream(Path.Combine(folder, SafeId(id) + ".part"), FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
            {
                file.Position = offset;
                data.CopyTo(file);
            }
        }

        /// <summary>Closes an upload of the size and CRC sent; null with the reason when they differ.</summary>
        public Tuple<string, string> FinishUpload(string login, string id, long size, int crc, out string error)
        {
            error = null;
            var part = Path.Combine(UploadFolder(login), SafeId(id) + ".part");
            if (!File.Exists(part) && size == 0)
                File.WriteAllBytes(part, new byte[0]);
            if (!File.Exists(part))
            {
                error = "No data was received for upload " + id;
                return null;
            }
            var info = new FileInfo(part);
            if (info.Length != size || Crc32Of(part) != crc)
            {
                error = string.Format("Upload {0}: received {1} bytes, CRC {2:X8}; expected {3} bytes, CRC {4:X8}", id, info.Length, Crc32Of(part), size, crc);
                File.Delete(part);
                return null;
            }
            var name = SafeId(id) + ".up";
            File.Move(part, Path.Combine(UploadFolder(login), name));
            return Tuple.Create("/uploads", name);
        }

        /// <summary>A finished upload becomes the file's newest version; null with the reason when it is missing or short.</summary>
        public long? AddVersion(string login, string system, string folderPath, string fileName, long size, DateTime modifiedUtc,
            string hash, string serverFolderPath, string serverFileName, long serverFileSize, int crc, out string error)
        {
            error = null;
            var upload = serverFolderPath == "/uploads" ? Path.Combine(UploadFolder(login), Path.GetFileName(serverFileName ?? string.Empty)) : null;
            if (upload == null || !File.Exists(upload) || new FileInfo(upload).Length != serverFileSize)
            {
                error = "The file data was not uploaded whole: " + serverFolderPath + "/" + serverFileName;
                return null;
            }

            lock (_sync)
            {
                var stored = Load(login, system);
                var file = stored.Files.FirstOrDefault(f => f.FolderPath == folderPath && f.FileName == fileName);
                if (file == null)
                {
                    file = new StoredFile { Id = stored.NextId++, FolderPath = folderPath, FileName = fileName };
                    stored.Files.Add(file);
                }
                var version = new StoredVersion
                {
                    Id = stored.NextId++,
                    Size = size,
                    StoredSize = serverFileSize,
                    ModifiedUtc = DateTime.SpecifyKind(modifiedUtc, DateTimeKind.Utc),
                    ProtectedUtc = DateTime.UtcNow,
                    Hash = hash,
                    Crc = crc,
                    ServerFolderPath = "/systems/" + DataFolder.SafeName(system) + "/data",
                };
                version.ServerFileName = version.Id + ".vsf";
                var target = DataPath(login, version.ServerFolderPath, version.ServerFileName);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Move(upload, target);
                file.Versions.Add(version);
                Save(login, stored);
                return version.Id;
            }
        }

        /// <summary>The computers the account has backed up.</summary>
        public IReadOnlyList<string> Systems(string login)
        {
            lock (_sync)
            {
                var folder = SystemsFolder(login);
                if (!Directory.Exists(folder))
                    return new string[0];
                return Directory.GetDirectories(folder)
                    .Where(d => File.Exists(Path.Combine(d, "index.xml")))
                    .Select(d => Read(Path.Combine(d, "index.xml")).Name)
                    .OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
        }

        /// <summary>A copy of what is kept for one computer; empty when nothing is.</summary>
        public StoredSystem Load(string login, string system)
        {
            lock (_sync)
            {
                var index = Path.Combine(SystemFolder(login, system), "index.xml");
                return File.Exists(index) ? Read(index) : new StoredSystem { Name = system };
            }
        }

        /// <summary>Removes files with all versions, logging each in the deleted list clients read.</summary>
        public int DeleteFiles(string login, string system, Func<StoredFile, bool> which)
        {
            lock (_sync)
            {
                var stored = Load(login, system);
                var gone = stored.Files.Where(which).ToList();
                foreach (var file in gone)
                {
                    foreach (var version in file.Versions)
                    {
                        var data = DataPath(login, version.ServerFolderPath, version.ServerFileName);
                        if (File.Exists(data))
                            File.Delete(data);
                    }
                    stored.Files.Remove(file);
                    stored.Deleted.Add(new DeletedFile { Id = stored.NextId++, FolderPath = file.FolderPath, FileName = file.FileName, DeletedUtc = DateTime.UtcNow });
                }
                if (gone.Count > 0)
                    Save(login, stored);
                return gone.Count;
            }
        }

        /// <summary>The file a download names (folder relative to the account); null outside it.</summary>
        public string DataPath(string login, string serverFolderPath, string serverFileName)
        {
            var root = Path.GetFullPath(_folder.AccountFolder(login));
            var path = Path.GetFullPath(Path.Combine(root, (serverFolderPath ?? string.Empty).TrimStart('/'), serverFileName ?? string.Empty));
            return path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? path : null;
        }

        private void Save(string login, StoredSystem stored)
        {
            var folder = SystemFolder(login, stored.Name);
            Directory.CreateDirectory(folder);
            var index = Path.Combine(folder, "index.xml");
            var temp = index + ".tmp";
            using (var stream = File.Create(temp))
                Serializer.Serialize(stream, stored);
            if (File.Exists(index))
                File.Delete(index);
            File.Move(temp, index);
        }

        private static StoredSystem Read(string index)
        {
            using (var stream = File.OpenRead(index))
                return (StoredSystem)Serializer.Deserialize(stream);
        }

        private static string SafeId(string id)
        {
            if (string.IsNullOrEmpty(id) || id.Any(c => !char.IsLetterOrDigit(c)))
                throw new ArgumentException("Bad upload id");
            return id;
        }

        public static int Crc32Of(string path)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in File.ReadAllBytes(path))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return unchecked((int)(crc ^ 0xFFFFFFFF));
        }
    }
}
