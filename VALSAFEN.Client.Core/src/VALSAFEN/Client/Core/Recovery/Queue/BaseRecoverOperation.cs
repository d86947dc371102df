using System;
using System.Security;
using System.Threading;

namespace VALSAFEN.Client.Core.Recovery.Queue
{
    /// <summary>
    /// Recovers a computer, folder or file (ServerPath of SystemName) into SavePath with the given
    /// processor, secret and resolver. Each file that fails is also told to FileFailed.
    /// </summary>
    public abstract class BaseRecoverOperation : BaseOperation
    {
        public static event Action<string, Exception> FileFailed;

        protected BaseRecoverOperation(string systemName, string serverPath, string savePath, CancellationToken token) : base(token)
        {
            SystemName = systemName;
            ServerPath = serverPath;
            SavePath = savePath;
        }

        public string OperationName => "Recover";

        public string SystemName { get; }

        public string ServerPath { get; }

        public string SavePath { get; }

        public SecureString Secret { get; set; }

        public IRecoveryProcessor RecoveryProcessor { get; set; }

        public IOverrideFileResolver OverrideFileResolver { get; set; }

        protected void Failed(string path, Exception exception)
        {
            FailDetails = exception;
            FileFailed?.Invoke(path, exception);
        }
    }
}
