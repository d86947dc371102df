// Stand-in for the online backup service: the backup server's registration of uploaded files
// (WsProtect.Protect): each file named in the request becomes the newest version of that file for the
// request's computer (system name), its data taken from the upload the request names.
using System;
using System.Linq;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;
using VALSAFEN.SoapReferences.WsProtectReference;

namespace ServiceStandIn.Backup
{
    public sealed class ProtectHandler
    {
        private readonly AccountService _accounts;
        private readonly FileStore _store;
        private readonly StandInLog _log;

        public ProtectHandler(AccountService accounts, FileStore store, StandInLog log)
        {
            _accounts = accounts;
            _store = store;
            _log = log;
        }

        public ProtectResult Protect(ProtectRequest request)
        {
            var account = request == null ? null : _accounts.Get(request.UserName, request.Password, request.Token);
            if (account == null)
                return new ProtectResult { Result = ProtectResultEnum.InvalidUserNameOrPassword };
            if (string.IsNullOrEmpty(request.SystemName) || request.Files == null)
                return new ProtectResult { Result = ProtectResultEnum.InvalidInputParameters };

            var results = request.Files.Select(file =>
            {
                string error;
                var versionId = _store.AddVersion(account.Login, request.SystemName, file.ClientFolderPath, file.ClientFileName,
                    file.ClientFileSize, file.ClientFileMofifyDateUtc, file.ClientFileHash,
                    file.ServerFolderPath, file.ServerFileName, file.ServerFileSize, file.ServerFileCrc, out error);
                _log.Info("Protect {0} {1}: {2}/{3} {4}", account.Login, request.SystemName, file.ClientFolderPath, file.ClientFileName,
                    versionId.HasValue ? "version " + versionId : error);
                return new ProtectFileInfoResult
                {
                    Index = file.Index,
                    BaselineId = versionId,
                    Status = versionId.HasValue ? ProtectFileStatus.Success : ProtectFileStatus.FileNotProperlyUploaded,
                    ErrorMessage = error
                };
            }).ToArray();

            return new ProtectResult { Result = ProtectResultEnum.Success, Files = results };
        }
    }
}
