// Stand-in for the online backup service: the backup data service's browsing and recovery calls
// (BackupDataService.asmx): the account's computers, the folders and files in a folder, a search by name, a
// file's versions (newest first, sizes in KB) and the recovery data of a version: one row "F<tab>folder<tab>name"
// naming its stored (encrypted) data, which the client downloads through restransfer/file. Versions are kept whole,
// so there is never a delta row ("D"). File ids must fit 32 bits here (GetRecoveryData takes int), so they are
// the computer's number (its place in <account>/browse-ids.txt) in the upper 7 bits and FileStore's id below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;
using VALSAFEN.SoapReferences.BackupDataServiceReference;
using FileInfo = VALSAFEN.SoapReferences.BackupDataServiceReference.FileInfo;
using Code = VALSAFEN.Contracts.Shared.ResultCode;

namespace ServiceStandIn.Backup
{
    public sealed class BackupDataHandler
    {
        private readonly AccountService _accounts;
        private readonly FileStore _store;
        private readonly DataFolder _data;
        private readonly StandInLog _log;

        public BackupDataHandler(AccountService accounts, FileStore store, DataFolder data, StandInLog log)
        {
            _accounts = accounts;
            _store = store;
            _data = data;
            _log = log;
        }

        public MethodResult GetAccountSystems2(string userName, string password, string token, string clientIp, out SystemInfo[] systems)
        {
            var account = _accounts.Get(userName, password, token);
            systems = account == null ? null : _store.Systems(account.Login).Select(s => new SystemInfo { SystemName = s }).ToArray();
            return Result(account);
        }

        public MethodResult GetAccountFilesAndFolders2(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection,
            int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items)
        {
            var account = _accounts.Get(userName, password, token);
            var all = new List<FileInfo>();
            if (account != null)
            {
                var prefix = path == "/" ? "/" : path + "/";
                var files = _store.Load(account.Login, systemName).Files;
                all.AddRange(files.Where(f => f.FolderPath != path && f.FolderPath.StartsWith(prefix, StringComparison.Ordinal))
                    .Select(f => f.FolderPath.Substring(prefix.Length).Split('/')[0]).Distinct().OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                    .Select(n => new FileInfo { Type = FileItemType.Folder, Name = n, SystemName = systemName, Path = path }));
                all.AddRange(files.Where(f => f.FolderPath == path).OrderBy(f => f.FileName, StringComparer.OrdinalIgnoreCase).Select(f => Info(account.Login, systemName, f)));
            }
            return Page(account, all, startIndex, pageSize, out totalCount, out items);
        }

        public MethodResult SearchFiles2(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, SortField sortField,
            SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items)
        {
            var account = _accounts.Get(userName, password, token);
            var prefix = path == "/" ? "/" : path + "/";
            var found = account == null ? new List<FileInfo>() : _store.Load(account.Login, systemName).Files
                .Where(f => f.FolderPath == path || searchInSubfolders && f.FolderPath.StartsWith(prefix, StringComparison.Ordinal))
                .Where(f => f.FileName.IndexOf(fileName ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(f => f.FullPath, StringComparer.OrdinalIgnoreCase).Select(f => Info(account.Login, systemName, f)).ToList();
            _log.Info("Search of {0} {1} for \"{2}\": {3} files", userName, systemName, fileName, found.Count);
            return Page(account, found, startIndex, pageSize, out totalCount, out items);
        }

        public MethodResult GetFileVersions2(string userName, string password, long fileID, string token, string clientIp, out FileVersion[] fileVersions)
        {
            var account = _accounts.Get(userName, password, token);
            var file = account == null ? null : Find(account.Login, fileID);
            fileVersions = file?.Versions.OrderByDescending(v => v.ProtectedUtc).ThenByDescending(v => v.Id).Select(v => new FileVersion
            {
                FileDetailsID = v.Id, FileListID = fileID, DeltaDetailsID = v.Id, FileVersionID = v.Id,
                VersionDate = v.ModifiedUtc, BackupDate = v.ProtectedUtc, Size = v.Size / 1024
            }).ToArray();
            return account == null ? Result(null) : file == null ? Failed(Code.NotFound) : Result(account);
        }

        public ResultCode GetRecoveryData(int fileListID, int deltaID, string userName, ref int maxRowCount, string password, string token, out string[] recoveryData, out string errorMessage)
        {
            var account = _accounts.Get(userName, password, token);
            var version = account == null ? null : Find(account.Login, fileListID)?.Versions.FirstOrDefault(v => v.Id == deltaID);
            recoveryData = version == null ? new string[0] : new[] { "F\t" + version.ServerFolderPath + "\t" + version.ServerFileName };
            maxRowCount = recoveryData.Length;
            errorMessage = account == null ? "The user name or password is incorrect." : version == null ? "No such file version" : null;
            _log.Info("Recovery data of {0} file {1} version {2}: {3}", userName, fileListID, deltaID, errorMessage ?? "found");
            return account == null ? ResultCode.InvalidUserNameOrPassword : version == null ? ResultCode.NotFound : ResultCode.Success;
        }

        private FileInfo Info(string login, string system, StoredFile file)
        {
            var latest = file.Latest;
            return new FileInfo
            {
                Type = FileItemType.File, FileID = ((long)SystemNumber(login, system) << 24) | file.Id, Name = file.FileName, SystemName = system,
                Path = file.FolderPath, FileSize = latest.Size / 1024, BackupDate = latest.ProtectedUtc, DeltaDetailsID = latest.Id,
                ClientFileHash = latest.Hash, FileModifyDate = latest.ModifiedUtc
            };
        }

        private StoredFile Find(string login, long fileId)
        {
            var systems = Numbers(login, null);
            var number = (int)(fileId >> 24);
            return number < 1 || number > systems.Count ? null
                : _store.Load(login, systems[number - 1]).Files.FirstOrDefault(f => f.Id == (fileId & 0xFFFFFF));
        }

        private int SystemNumber(string login, string system) => Numbers(login, system).FindIndex(s => string.Equals(s, system, StringComparison.OrdinalIgnoreCase)) + 1;

        /// <summary>The computers numbered so far, the given one added when new.</summary>
        private List<string> Numbers(string login, string add)
        {
            lock (_store)
            {
                var file = Path.Combine(_data.AccountFolder(login), "browse-ids.txt");
                var names = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
                if (add != null && !names.Contains(add, StringComparer.OrdinalIgnoreCase))
                {
                    names.Add(add);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllLines(file, names);
                }
                return names;
            }
        }

        private static MethodResult Page(object account, List<FileInfo> all, int startIndex, int pageSize, out int totalCount, out FileInfo[] items)
        {
            totalCount = all.Count;
            items = all.Skip(Math.Max(0, startIndex)).Take(pageSize > 0 ? pageSize : int.MaxValue).ToArray();
            return Result(account);
        }

        private static MethodResult Result(object account) => account == null ? Failed(Code.InvalidUserNameOrPassword) : new MethodResult { Code = Code.Success, Result = true };

        private static MethodResult Failed(Code code) => new MethodResult { Code = code, Result = false, Message = code.ToString() };
    }
}
