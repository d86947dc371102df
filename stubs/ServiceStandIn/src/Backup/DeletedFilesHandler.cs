// Stand-in for the online backup service: the backup server's list of files deleted from a computer's backup
// (WsRecoverVB.GetDeletedFilesListPaged), in the order they were deleted, one page after the point the client
// names (the last date and id of its previous page).
using System;
using System.Linq;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;
using VALSAFEN.Contracts.Shared;
using VALSAFEN.SoapReferences.RecoverReference;

namespace ServiceStandIn.Backup
{
    public sealed class DeletedFilesHandler
    {
        private readonly AccountService _accounts;
        private readonly FileStore _store;
        private readonly StandInLog _log;

        public DeletedFilesHandler(AccountService accounts, FileStore store, StandInLog log)
        {
            _accounts = accounts;
            _store = store;
            _log = log;
        }

        public GetDeletedFilesListPagedResult GetDeletedFilesListPaged(GetDeletedFilesListPagedRequest request)
        {
            var account = request == null ? null : _accounts.Get(request.UserName, request.Password, request.Token);
            if (account == null)
                return Failed(request, ResultCode.InvalidUserNameOrPassword);
            if (string.IsNullOrEmpty(request.SystemName) || request.PageSize <= 0)
                return Failed(request, ResultCode.InvalidInputParameters);

            var after = _store.Load(account.Login, request.SystemName).Deleted
                .Where(d => d.Id > request.LastIid)
                .OrderBy(d => d.Id)
                .ToList();
            var page = after.Take(request.PageSize).ToList();
            var last = page.LastOrDefault();
            _log.Info("Deleted files of {0} {1} after {2}: {3}", account.Login, request.SystemName, request.LastIid, page.Count);
            return new GetDeletedFilesListPagedResult
            {
                Result = new MethodResultContract { Code = ResultCode.Success, Result = true },
                LastIid = last?.Id ?? request.LastIid,
                LastDeletedDate = last?.DeletedUtc ?? request.LastDeletedDate,
                IsLastPage = after.Count <= request.PageSize,
                DelitedFiles = page.Select(d => new DeletedFileInfo { FolderPath = d.FolderPath, FileName = d.FileName }).ToArray()
            };
        }

        private static GetDeletedFilesListPagedResult Failed(GetDeletedFilesListPagedRequest request, ResultCode code)
        {
            return new GetDeletedFilesListPagedResult
            {
                Result = new MethodResultContract { Code = code, Result = false, Message = code.ToString() },
                LastIid = request?.LastIid ?? 0,
                LastDeletedDate = request?.LastDeletedDate,
                IsLastPage = true,
                DelitedFiles = new DeletedFileInfo[0]
            };
        }
    }
}
