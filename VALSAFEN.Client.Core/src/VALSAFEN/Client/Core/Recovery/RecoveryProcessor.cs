/*
 * Recovers one version. A clash at the destination is settled through the resolver first. The
 * server's recovery rows are then read, and each row's data is downloaded to a temp file and
 * decrypted with FileEncryption; each delta row also patches the previous result with xdelta. The
 * last result is moved into place unless it was decrypted straight there, and the file then gets
 * the version's date. Temp paths are collected in one list and deleted at the end, whatever the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;

namespace VALSAFEN.Client.Core.Recovery
{
    /// <summary>
    /// Rebuilds a version from its recovery data: the full data, then each delta applied in turn
    /// (xdelta). Data is downloaded to the temp folder first. A version of at least streamThreshold
    /// bytes is decrypted straight into its place, unless its extension is one of
    /// nonStreamExtensions; other files are made in the temp folder and moved into place whole.
    /// </summary>
    public class RecoveryProcessor : IRecoveryProcessor
    {
        private readonly string tempPath;
        private readonly IXDelta xdelta;
        private readonly long streamThreshold;
        private readonly HashSet<string> nonStreamExtensions;
        private readonly IFileSystem fileSystem;

        public RecoveryProcessor(string tempPath, IXDelta xdelta, long streamThreshold, IEnumerable<string> nonStreamExtensions, IFileSystem fileSystem)
        {
            this.tempPath = tempPath ?? throw new ArgumentNullException(nameof(tempPath));
            this.xdelta = xdelta;
            this.streamThreshold = streamThreshold;
            // Stored without the leading dot and compared case-insensitively, so ".ZIP" and "zip"
            // both match a destination ending in .zip.
            this.nonStreamExtensions = new HashSet<string>((nonStreamExtensions ?? new string[0]).Select(e => e.TrimStart('.')), StringComparer.OrdinalIgnoreCase);
            this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public bool Recover(IRecoverServer server, FileVersion version, SecureString secret, string destPath, IOverrideFileResolver resolver, CancellationToken token)
        {
            if (fileSystem.FileExists(destPath))
            {
                // A null resolver means Rename. Replace leaves destPath as it is, so the existing
                // file is overwritten by the direct write or deleted before the move.
                switch (resolver == null ? OverrideAction.Rename : resolver.ResolveFileAction(destPath))
                {
                    case OverrideAction.Skip:
                        return false;
                    case OverrideAction.CancelOperations:
                        throw new OperationCanceledException("The recovery was stopped at " + destPath);
                    case OverrideAction.Rename:
                        destPath = FreeName(destPath);
                        break;
                }
            }

            // Each row is tab-separated: a kind, then the two values Download takes. The first row
            // must be F and every later one D, each with at least three fields; anything else
            // throws.
            var rows = server.GetRecoveryData(version.FileListID, version.DeltaDetailsID, token).Select(r => r.Split('\t')).ToArray();
            if (rows.Length == 0 || rows.Any(r => r.Length < 3) || rows[0][0] != "F" || rows.Skip(1).Any(r => r[0] != "D"))
                throw new VALSAFENException("The service gave no data to recover " + destPath);

            var encryption = new FileEncryption(secret);
            var temps = new List<string>();
            // Only a lone F row can stream. Size is multiplied by 1024 before the comparison: Size
            // 2048 gives 2,097,152, which streams when the threshold is at most that.
            var direct = rows.Length == 1 && version.Size * 1024 >= streamThreshold
                && !nonStreamExtensions.Contains(Path.GetExtension(destPath).TrimStart('.'));
            string current = null;
            var written = false;
            try
            {
                foreach (var row in rows)
                {
                    var data = Temp(temps);
                    using (var output = fileSystem.Create(data))
                        server.Download(row[1], row[2], output, token);

                    var plain = direct ? destPath : Temp(temps);
                    // Set before decrypting into destPath, so that a failure during the write lets
                    // the catch remove the partial file.
                    written = direct;
                    using (var input = fileSystem.OpenRead(data))
                    using (var output = fileSystem.Create(plain))
                        encryption.Decrypt(input, output);

                    if (current != null)
                    {
                        // Example with rows F, D1, D2: F decrypts to A, D1's data patches A into
                        // B, D2's patches B into C, and C is what gets moved into place.
                        var patched = Temp(temps);
                        xdelta.ApplyDelta(current, plain, patched);
                        plain = patched;
                    }
                    current = plain;
                    token.ThrowIfCancellationRequested();
                }

                if (!direct)
                {
                    fileSystem.CreateDirectory(Path.GetDirectoryName(destPath));
                    // Removes a file kept by Replace, so the move does not meet an existing
                    // target.
                    if (fileSystem.FileExists(destPath))
                        fileSystem.DeleteFile(destPath);
                    fileSystem.MoveFile(current, destPath);
                }
                fileSystem.SetLastWriteTimeUtc(destPath, version.VersionDate.ToUniversalTime());
                return true;
            }
            catch (Exception) when (written)
            {
                // Only a direct write touches destPath before the end; on the indirect path it
                // stays unchanged until the move.
                fileSystem.DeleteFile(destPath);
                throw;
            }
            finally
            {
                // Paths are listed before their files exist, and the final result has been moved
                // away, so only files that exist are deleted.
                foreach (var temp in temps.Where(fileSystem.FileExists))
                    fileSystem.DeleteFile(temp);
            }
        }

        private string Temp(List<string> temps)
        {
            // A fresh GUID for each file keeps concurrent recoveries sharing one temp folder
            // apart.
            var path = Path.Combine(tempPath, "recover-" + Guid.NewGuid().ToString("N"));
            temps.Add(path);
            return path;
        }

        private string FreeName(string path)
        {
            var folder = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            // Example: with report.txt and "report (1).txt" taken, the loop returns "report
            // (2).txt" beside them.
            for (var i = 1; ; i++)
            {
                var candidate = Path.Combine(folder, string.Format("{0} ({1}){2}", name, i, ext));
                if (!fileSystem.FileExists(candidate))
                    return candidate;
            }
        }
    }
}
