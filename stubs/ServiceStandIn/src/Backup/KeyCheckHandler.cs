// Stand-in for the online backup service: the account service's check of an UltraSafeMAX key
// (ClientService.VerifyEncryptionKey): the hash the client sends must be the one kept for the account when it
// turned UltraSafeMAX.
using System;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;
using ResultCode = VALSAFEN.Contracts.Shared.ResultCode;
using VALSAFEN.SoapReferences.ClientServiceReference;

namespace ServiceStandIn.Backup
{
    public sealed class KeyCheckHandler
    {
        private readonly AccountService _accounts;
        private readonly StandInLog _log;

        public KeyCheckHandler(AccountService accounts, StandInLog log)
        {
            _accounts = accounts;
            _log = log;
        }

        public VerifyEncryptionKeyResult VerifyEncryptionKey(VerifyEncryptionKeyRequest request)
        {
            var account = request == null ? null : _accounts.Get(request.UserName, request.Password, request.AuthenticationToken);
            ResultCode code;
            if (account == null)
                code = ResultCode.InvalidUserNameOrPassword;
            else if (string.IsNullOrEmpty(account.EncryptionKeyHash) || string.IsNullOrEmpty(request.EncryptionKeyHash))
                code = ResultCode.InvalidInputParameters;
            else if (string.Equals(account.EncryptionKeyHash, request.EncryptionKeyHash, StringComparison.OrdinalIgnoreCase))
                code = ResultCode.Success;
            else
                code = ResultCode.InvalidEncryptionKeyHash;

            _log.Info("Encryption key check of {0}: {1}", request?.UserName, code);
            return new VerifyEncryptionKeyResult
            {
                Result = new MethodResultContract { Code = code, Result = code == ResultCode.Success, Message = code.ToString() }
            };
        }
    }
}
