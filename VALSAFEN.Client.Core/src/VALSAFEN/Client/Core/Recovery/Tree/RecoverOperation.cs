using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VALSAFEN.Client.Core.Recovery.Queue;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;

namespace VALSAFEN.Client.Core.Recovery.Tree
{
    /// <summary>
    /// Recovers one node: each file under it (read from the service) goes to the same place under
    /// SavePath, below a folder of the node's name. Of each file it takes the version chosen for it,
    /// else the newest one backed up by the date, to the second (files backed up later are left
    /// out), else the newest. A file that fails is counted and the others go on.
    /// </summary>
    internal class RecoverOperation : BaseRecoverOperation
    {
        private readonly IRecoverServer server;
        private readonly IRecoveryNode node;
        private readonly DateTime? date;
        private readonly IDictionary<long, long> chosenVersions;

        public RecoverOperation(IRecoverServer server, IRecoveryNode node, string systemName, string serverPath, string savePath, DateTime? date,
            IDictionary<long, long> chosenVersions, CancellationToken token) : base(systemName, serverPath, savePath, token)
        {
            this.server = server;
            this.node = node;
            this.date = date;
            this.chosenVersions = chosenVersions;
        }

        protected override void Main()
        {
            var files = new List<Tuple<long, string>>();
            var file = node as RecoveryFileNode;
            if (file != null)
                files.Add(Tuple.Create(file.FileID, file.Name));
            else
                Collect(ServerPath, node.RecoveryName, files);

            var versions = new List<Tuple<FileVersion, string>>();
            foreach (var f in files)
            {
                var version = Pick(f.Item1, server.GetFileVersions(f.Item1, Token));
                if (version != null)
                    versions.Add(Tuple.Create(version, Path.Combine(SavePath, f.Item2)));
            }

            long total = versions.Sum(v => v.Item1.Size * 1024), done = 0;
            foreach (var v in versions)
            {
                Token.ThrowIfCancellationRequested();
                try
                {
                    if (RecoveryProcessor.Recover(server, v.Item1, Secret, v.Item2, OverrideFileResolver, Token))
                        Succeeded();
                }
                catch (Exception e) when (!(e is OperationCanceledException))
                {
                    Failed(v.Item2, e);
                }
                done += v.Item1.Size * 1024;
                OperationProgress?.OperationMainDidMakeProgress(this, done, total);
            }
        }

        private void Collect(string path, string place, List<Tuple<long, string>> files)
        {
            foreach (var item in server.GetFilesAndFolders(SystemName, path, Token))
            {
                if (item.Type == FileItemType.Folder)
                    Collect(RecoveryTree.ChildPath(path, item.Name), place + "/" + item.Name, files);
                else
                    files.Add(Tuple.Create(item.FileID, place + "/" + item.Name));
            }
        }

        private FileVersion Pick(long fileId, FileVersion[] versions)
        {
            long chosen;
            if (chosenVersions.TryGetValue(fileId, out chosen) && versions.Any(v => v.FileVersionID == chosen))
                return versions.First(v => v.FileVersionID == chosen);
            return versions
                .Where(v => !date.HasValue || v.BackupDate.ToUniversalTime().AddTicks(-(v.BackupDate.Ticks % TimeSpan.TicksPerSecond)) <= date.Value.ToUniversalTime())
                .OrderByDescending(v => v.BackupDate.ToUniversalTime())
                .FirstOrDefault();
        }
    }
}
