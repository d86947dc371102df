/*
 * Registers one uploaded file with the backup server. It builds a ProtectFileInfo from the local
 * record (folder, name, size, modification time, fingerprint) and from the upload's server-side
 * folder, name, size and CRC. It sends that as a one-element batch, then checks the batch result
 * and then the file's own result. It throws on anything but success, so a normal return means the
 * server accepted the file.
 */
using System;
using System.Linq;
using System.Threading;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Client.Core.Upload;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>
    /// Registers each uploaded file with the backup server (IProtectSvc.Protect) as a new version
    /// of that file of this computer, its path kept as the Mac gives it.
    /// </summary>
    public class FileProtectorMac : IFileProtector
    {
        private readonly IBackupServer backupServer;
        private readonly WebExecutorFactory executorFactory;

        public FileProtectorMac(IBackupServer backupServer, WebExecutorFactory executorFactory)
        {
            if (backupServer == null)
                throw new ArgumentNullException(nameof(backupServer));
            if (executorFactory == null)
                throw new ArgumentNullException(nameof(executorFactory));

            this.backupServer = backupServer;
            this.executorFactory = executorFactory;
        }

        /// <summary>
        /// Throws SizeMismatchException when the service did not get the upload whole, and
        /// VALSAFENException when it refused the registration.
        /// </summary>
        public void Protect(IProtectRecord record, UploadedFile uploaded, CancellationToken token)
        {
            if (record == null)
                throw new ArgumentNullException(nameof(record));
            if (uploaded == null)
                throw new ArgumentNullException(nameof(uploaded));

            // Cancellation is checked only here. The token is not passed to backupServer.Protect,
            // so it cannot stop a call that has already started.
            token.ThrowIfCancellationRequested();
            // Index 0 is the key used to find this file's answer in result.Files.
            var file = new ProtectFileInfo
            {
                Index = 0,
                BackupType = BackupType.FileAndFoldersBackup,
                ClientFolderPath = record.FolderPath,
                ClientFileName = record.FileName,
                ClientFileSize = record.Size,
                ClientFileMofifyDateUtc = record.Modified,
                ClientFileHash = record.Fingerprint,
                ServerFolderPath = uploaded.ServerFolderPath,
                ServerFileName = uploaded.ServerFileName,
                ServerFileSize = uploaded.Size,
                ServerFileCrc = uploaded.Crc
            };

            var result = backupServer.Protect(new[] { file }, executorFactory);
            // A null result fails here too. The message then shows an empty status, because
            // result?.Result is null.
            if (result == null || result.Result != ProtectResultEnum.Success)
                throw new VALSAFENException(string.Format("The backup server refused to register {0}: {1}", record.FullPath, result?.Result));

            // Both a null Files and a missing index 0 leave fileResult null.
            var fileResult = result.Files?.FirstOrDefault(f => f.Index == file.Index);
            if (fileResult == null)
                throw new VALSAFENException("The backup server gave no answer for " + record.FullPath);
            // The ?? binds looser than +, so the path is added only to the fallback text, when the
            // server gives no ErrorMessage.
            if (fileResult.Status == ProtectFileStatus.FileNotProperlyUploaded)
                throw new SizeMismatchException(fileResult.ErrorMessage ?? "The file was not uploaded whole: " + record.FullPath);
            // Every status other than Success and FileNotProperlyUploaded ends here, with the
            // status and the server's message.
            if (fileResult.Status != ProtectFileStatus.Success)
                throw new VALSAFENException(string.Format("The backup server did not register {0}: {1} {2}", record.FullPath, fileResult.Status, fileResult.ErrorMessage));
        }
    }
}
