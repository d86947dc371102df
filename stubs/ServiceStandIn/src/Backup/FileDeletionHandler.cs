// Stand-in for the online backup service: the backup server's Utilities.GetMetaDataAboutFilesToRecoverByFileName
// (files by client path: the version kept at the given date) and Utilities.DeleteFilesInBulk (files by id, with
// all their versions; each goes to the computer's deleted list). FileStore numbers files per computer but
// DeleteFilesInBulk names them by id alone, so the ids given out (VListPK) carry a key of the computer's name in
// their upper 32 bits.
using System;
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

            var found = (request.FilesToRecover ?? new FileToRecoverInfo[0]).Where(w => w?.SystemName != null).Select(wanted =>
            {
                var file = _store.Load(account.Login, wanted.SystemName).Files.FirstOrDefault(f => f.FolderPath == wanted.FolderPath && f.FileName == wanted.ClientFileName);
                var at = wanted.ClientProtectDate.Kind == DateTimeKind.Local ? wanted.ClientProtectDate.ToUniversalTime() : wanted.ClientProtectDate;
                var version = file?.Versions.Where(v => v.ProtectedUtc <= at).OrderBy(v => v.ProtectedUtc).ThenBy(v => v.Id).LastOrDefault();
                var id = version == null ? 0 : ((long)SystemKey(wanted.SystemName) << 32) | file.Id;
                return version == null ? null : new Recovery
                {
                    DownLoadPath = version.ServerFolderPath,
                    VSystemName = wanted.SystemName,
                    FileName = file.FullPath,
                    FileIdAndDeltaId = id + "_" + version.Id,
                    AdditionalInfo = new[] { new _RecoveryInfo { ClientFileName = file.FileName, ServerFileName = version.ServerFileName, VListPK = id, DeltaPK = version.Id } }
                };
            }).Where(r => r != null).ToArray();
            _log.Info("Files of {0} found by name: {1} of {2}", account.Login, found.Length, request.FilesToRecover?.Length ?? 0);
            return found;
        }

        public bool DeleteFilesInBulk(string[] vbkpk, string uname, string password, string token, string clientIp)
        {
            var account = _accounts.Get(uname, password, token);
            long id = 0;
            if (account == null || vbkpk == null || vbkpk.Any(s => !long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out id)))
                return false;

            var ids = vbkpk.Select(s => long.Parse(s, CultureInfo.InvariantCulture)).ToList();
            var deleted = _store.Systems(account.Login).Sum(system => _store.DeleteFiles(account.Login, system,
                f => ids.Contains(((long)SystemKey(system) << 32) | f.Id)));
            _log.Info("Delete of {0} files of {1}: {2} deleted", ids.Count, account.Login, deleted);
            return true;
        }

        /// <summary>FNV-1a of the lower-cased name, 31 bits so that ids stay positive.</summary>
        private static int SystemKey(string system)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (var c in system.ToLowerInvariant())
                    hash = (hash ^ c) * 16777619;
                return (int)(hash & 0x7FFFFFFF);
            }
        }
    }
}
