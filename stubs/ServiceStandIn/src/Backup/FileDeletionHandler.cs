// Stand-in for the online backup service: the backup server's utilities for finding files by their client
// path (Utilities.GetMetaDataAboutFilesToRecoverByFileName: the version kept at the given date, with its
// account-wide file id, see FileIds) and deleting files by those ids (Utilities.DeleteFilesInBulk: all their
// versions; each deleted file goes to the computer's deleted list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;
using VALSAFEN.SoapReferences.UtilitiesReference;

namespace ServiceStandIn.Backup
{
    public sealed class FileDeletionHandler
    {
        private readonly AccountService _accounts;
        private readonly FileStore _store;
        private readonly StandInLog _log;

        public FileDeletionHandler(AccountService accounts, FileStore store, StandInLog log)
        {
            _accounts = accounts;
            _store = store;
            _log = log;
        }

        public Recovery[] GetMetaDataAboutFilesToRecoverByFileName(GetMetaDataAboutFilesToRecoverByFileNameRequest request)
        {
            var account = request == null ? null : _accounts.Get(request.UserName, request.Password, request.Token);
            if (account == null)
                throw new UnauthorizedAccessException("The user name or password is incorrect.");

            var systems = new Dictionary<string, StoredSystem>(StringComparer.OrdinalIgnoreCase);
            var found = new List<Recovery>();
            foreach (var wanted in request.FilesToRecover ?? new FileToRecoverInfo[0])
            {
                if (wanted?.SystemName == null)
                    continue;
                StoredSystem stored;
                if (!systems.TryGetValue(wanted.SystemName, out stored))
                    systems[wanted.SystemName] = stored = _store.Load(account.Login, wanted.SystemName);
                var file = stored.Files.FirstOrDefault(f => f.FolderPath == wanted.FolderPath && f.FileName == wanted.ClientFileName);
                var at = wanted.ClientProtectDate.Kind == DateTimeKind.Local ? wanted.ClientProtectDate.ToUniversalTime() : wanted.ClientProtectDate;
                var version = file?.Versions.Where(v => v.ProtectedUtc <= at).OrderBy(v => v.ProtectedUtc).ThenBy(v => v.Id).LastOrDefault();
                if (version == null)
                    continue;
                found.Add(new Recovery
                {
                    DownLoadPath = version.ServerFolderPath,
                    VSystemName = stored.Name,
                    FileName = file.FullPath,
                    FileIdAndDeltaId = FileIds.AccountWide(stored.Name, file.Id) + "_" + version.Id,
                    AdditionalInfo = new[]
                    {
                        new _RecoveryInfo
                        {
                            ClientFileName = file.FileName,
                            ServerFileName = version.ServerFileName,
                            VListPK = FileIds.AccountWide(stored.Name, file.Id),
                            DeltaPK = version.Id
                        }
                    }
                });
            }
            _log.Info("Files of {0} found by name: {1} of {2}", account.Login, found.Count, request.FilesToRecover?.Length ?? 0);
            return found.ToArray();
        }

        public bool DeleteFilesInBulk(string[] vbkpk, string uname, string password, string token, string clientIp)
        {
            var account = _accounts.Get(uname, password, token);
            if (account == null || vbkpk == null)
                return false;

            var ids = new List<long>();
            foreach (var text in vbkpk)
            {
                long id;
                if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                    return false;
                ids.Add(id);
            }

            var deleted = 0;
            foreach (var system in _store.Systems(account.Login))
            {
                var fileIds = new HashSet<long>(ids.Where(id => FileIds.IsOfSystem(id, system)).Select(FileIds.FileIdOf));
                if (fileIds.Count > 0)
                    deleted += _store.DeleteFiles(account.Login, system, f => fileIds.Contains(f.Id));
            }
            _log.Info("Delete of {0} files of {1}: {2} deleted", ids.Count, account.Login, deleted);
            return true;
        }
    }
}
