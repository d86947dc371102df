/*
 * Tests recovery end to end against the service in StandInFixture. RecoveryFixture backs up
 * rec/docs twice, changing sub/b.txt between the runs, and each test walks a new RecoveryTree over
 * that data. Open loads the root nodes once, picks the one named StandInFixture.System and
 * refreshes each folder's children down the path. B also loads the versions of sub/b.txt. Recover
 * builds one operation for a node, gives it the secret, a processor and a resolver, and waits up
 * to a minute for its queue to go idle. The fixture is shared, so each test recovers into a new
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using VALSAFEN.Client.Core.Domain.FileSet.Mac;
using VALSAFEN.Client.Core.Domain.FileTree;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Recovery;
using VALSAFEN.Client.Core.Recovery.Queue;
using VALSAFEN.Client.Core.Recovery.Tree;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Tests.Backup;
using Xunit;

namespace VALSAFEN.Tests.Recovery
{
    /// <summary>The stand-in after two backups of rec/docs (a.txt, sub/b.txt; b.txt changed in between).</summary>
    public sealed class RecoveryFixture : IDisposable
    {
        /// <summary>
        /// One fixture serves the whole class, and Dispose passes through to it.
        /// </summary>
        public readonly StandInFixture Service = new StandInFixture();
        public readonly string Docs;

        public RecoveryFixture()
        {
            // Backup returns the rec folder, so Docs is <root>/rec/docs. Both runs use the
            // database name "rec-db".
            Docs = Backup("rec", "rec-db", "docs/a.txt", "docs/sub/b.txt") + "/docs";
            // Versions are told apart to the second.
            Thread.Sleep(1000);
            // Only b.txt changes, so it gets two versions while a.txt keeps one.
            File.WriteAllText(Docs + "/sub/b.txt", "second b");
            // Backs up the parent of Docs, which is the same rec folder as the first run.
            Service.Backup(Set(Path.GetDirectoryName(Docs)), "rec-db");
        }

        public string Backup(string name, string db, params string[] files)
        {
            // Each file holds "first " plus its name without extension, so docs/sub/b.txt holds
            // "first b". The tests compare against these texts.
            var folder = Path.Combine(Service.Root, name);
            foreach (var file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                File.WriteAllText(Path.Combine(folder, file), "first " + Path.GetFileNameWithoutExtension(file));
            }
            // The whole folder goes into one backup set under the given database name.
            Service.Backup(Set(folder), db);
            return folder;
        }

        private static FileBackupset Set(string folder)
        {
            var set = new FileBackupset();
            set.AddFolder(folder);
            return set;
        }

        public void Dispose() => Service.Dispose();
    }

    public class RecoveryTests : IClassFixture<RecoveryFixture>
    {
        private readonly RecoveryFixture fixture;
        private readonly RecoveryTree tree;

        public RecoveryTests(RecoveryFixture fixture)
        {
            this.fixture = fixture;
            // xUnit makes a new class instance for each test, so every test starts with a tree
            // that has no loaded nodes.
            tree = new RecoveryTree(new RecoverServer(fixture.Service, fixture.Service.Binding), null, null, null, new Nodes());
        }

        private sealed class Nodes : IRecoveryNodeFactory
        {
            public RecoveryFileNode NewFileNode(string name, Node parent) => new RecoveryFileNode(name, parent);
            public RecoveryFolderNode NewFolderNode(string name, Node parent) => new RecoveryFolderNode(name, parent);
        }

        private sealed class Resolver : IOverrideFileResolver
        {
            public OverrideAction Answer;
            public string Asked;
            /// <summary>
            /// Records the path it was asked about and returns the preset answer.
            /// </summary>
            public OverrideAction ResolveFileAction(string fileName) { Asked = fileName; return Answer; }
        }

        /// <summary>The folder at the client path, its children read, as the browser opens it column by column.</summary>
        private RecoveryFolderNode Open(string path)
        {
            // Root nodes are loaded only on the first call for this tree.
            if (tree.NumberOfRootNodes == 0)
                tree.RefreshRootNodes().Wait();
            // Single fails unless exactly one root node carries the fixture's system name.
            var node = (RecoveryFolderNode)Enumerable.Range(0, tree.NumberOfRootNodes).Select(tree.RootNodeAtIndex).Single(n => n.RecoveryName == StandInFixture.System);
            // The trailing null adds one last pass, so the target folder's own children are
            // refreshed as well. Each named segment refreshes the current node, then steps into
            // the one child folder with that name.
            foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Concat(new string[] { null }))
            {
                tree.RefreshChildrenForRecoveryFolderNode(node).Wait();
                node = name == null ? node : node.Children.OfType<RecoveryFolderNode>().Single(n => n.Name == name);
            }
            return node;
        }

        private RecoveryFileNode B()
        {
            // sub holds only b.txt, so Single picks it.
            var b = Open(fixture.Docs + "/sub").Children.OfType<RecoveryFileNode>().Single();
            tree.RefreshVersionsForFileNode(b).Wait();
            return b;
        }

        /// <summary>Recovers the node as RecoveryViewController does; returns the operation once the queue is idle.</summary>
        private BaseRecoverOperation Recover(IRecoveryNode node, string savePath, DateTime? date = null, Resolver resolver = null, long streamThreshold = long.MaxValue)
        {
            var queue = new OperationQueue(2);
            // One node gives one operation, taken from Item1 of the returned pair.
            var operation = tree.CreateRecoverOperationsForNodes(new[] { node }, savePath, date).Single().Item1;
            // The secret is fetched from the fixture's backup server before the operation is
            // queued.
            operation.Secret = new RemoteEncKey(fixture.Service.BackupServer).GetSecret(CancellationToken.None);
            // Works in the temp folder. streamThreshold comes from the caller and is long.MaxValue
            // unless a test sets it.
            operation.RecoveryProcessor = new RecoveryProcessor(Path.GetTempPath(), null, streamThreshold, new[] { "pages" }, new DotNetFileSystem());
            operation.OverrideFileResolver = resolver;
            queue.AddOperation(operation);
            // SpinUntil gives false after 60 seconds, which fails the test instead of letting it
            // hang.
            Assert.True(SpinWait.SpinUntil(queue.IsIdle, 60000));
            return operation;
        }

        private string NewFolder() => Directory.CreateDirectory(Path.Combine(fixture.Service.Root, Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void TreeListsTheComputerItsFoldersAndTheFileWithTwoVersions()
        {
            // The expected order lists the sub folder before a.txt.
            Assert.Equal("sub,a.txt", string.Join(",", Open(fixture.Docs).Children.Select(n => n.Name)));
            var b = B();
            Assert.Equal(fixture.Docs + "/sub/b.txt", b.FullPath);
            Assert.Equal(2, b.FileVersions.Length);
            // Versions come newest first, so index 0 is the second backup and index 1 the first.
            Assert.True(b.FileVersions[0].BackupDate > b.FileVersions[1].BackupDate);
        }

        [Fact]
        public void RecoveringTheFolderWritesTheLatestVersions()
        {
            var dest = NewFolder();
            // Recovering Docs into dest creates dest/docs, keeping the folder's own name.
            var operation = Recover(Open(fixture.Docs), dest, streamThreshold: 0);
            // Two files give two successes.
            Assert.Equal(2, operation.NumOfSucceededOperations());
            Assert.False(operation.IsFailed());
            Assert.Equal("first a", File.ReadAllText(dest + "/docs/a.txt"));
            Assert.Equal("second b", File.ReadAllText(dest + "/docs/sub/b.txt"));
        }

        [Fact]
        public void TheFirstBackupsDateOrAChosenVersionRecoversTheFirstVersion()
        {
            var b = B();
            var first = b.FileVersions[1];
            var dest = NewFolder();
            // Passing the first backup's date recovers the content of that run, "first b".
            Recover(b, dest, first.BackupDate);
            Assert.Equal("first b", File.ReadAllText(dest + "/b.txt"));
            // Before the first backup there is nothing to recover.
            Assert.Equal(0, Recover(Open(fixture.Docs), NewFolder(), first.BackupDate.AddDays(-1)).NumOfSucceededOperations());

            // A version chosen in FileIDFileVersionID is used when no date is given. The map is
            // cleared at the end.
            tree.FileIDFileVersionID[b.FileID] = first.FileVersionID;
            dest = NewFolder();
            Recover(b, dest);
            Assert.Equal("first b", File.ReadAllText(dest + "/b.txt"));
            tree.FileIDFileVersionID.Clear();
        }

        [Fact]
        public void AnExistingFileIsSkippedReplacedRenamedOrStopsAsTheResolverSays()
        {
            var b = B();
            var dest = NewFolder();
            // An existing file at the target path makes the operation ask the resolver.
            File.WriteAllText(dest + "/b.txt", "mine");
            var resolver = new Resolver { Answer = OverrideAction.Skip };
            // Skip keeps "mine" and counts no success. The resolver is asked with the full
            // destination path.
            Assert.Equal(0, Recover(b, dest, resolver: resolver).NumOfSucceededOperations());
            Assert.Equal(dest + "/b.txt", resolver.Asked);
            Assert.Equal("mine", File.ReadAllText(dest + "/b.txt"));

            resolver.Answer = OverrideAction.Rename;
            Recover(b, dest, resolver: resolver);
            // Rename writes beside the existing file as "b (1).txt".
            Assert.Equal("second b", File.ReadAllText(dest + "/b (1).txt"));
            Assert.Equal("mine", File.ReadAllText(dest + "/b.txt"));

            resolver.Answer = OverrideAction.CancelOperations;
            // CancelOperations marks the operation as cancelled.
            Assert.True(Recover(b, dest, resolver: resolver).IsCancelled());

            resolver.Answer = OverrideAction.Replace;
            // Replace overwrites "mine" with the latest version.
            Recover(b, dest, resolver: resolver);
            Assert.Equal("second b", File.ReadAllText(dest + "/b.txt"));
        }

        [Fact]
        public void SearchFindsTheFileByNameAndReportsAFailure()
        {
            // "B.tx" differs in case and is only part of the name, yet it finds b.txt. The
            // callback rethrows, so any reported failure fails the test.
            tree.Search("B.tx", e => throw e).Wait();
            var system = (RecoveryFolderNode)tree.RootNodeAtIndex(0);
            Node node = system;
            // Follows nodes that have exactly one child until it reaches a file node, which here
            // must be b.txt.
            while (node.Children.Count == 1 && !(node is RecoveryFileNode))
                node = node.Children[0];
            Assert.Equal(fixture.Docs + "/sub/b.txt", node.FullPath);

            Exception error = null;
            // Same login with a wrong password. The search hands a WebServiceException to the
            // callback instead of throwing.
            var stranger = new RecoveryTree(new RecoverServer(new Stranger(), fixture.Service.Binding), null, null, null, new Nodes());
            stranger.Search("b", e => error = e).Wait();
            Assert.IsType<WebServiceException>(error);
        }

        private sealed class Stranger : ICredentialsProvider
        {
            public Credentials GetCredentials() => new Credentials { Login = StandInFixture.Login, Password = "wrong" };
        }

        [Fact]
        public void DeletingAFileRemovesItFromTheServiceAndFromProtectDb()
        {
            var folder = fixture.Backup("del", "del-db", "gone.txt", "kept.txt");
            // The deleter reaches the del-db repository through a function and is told the same
            // system name as the tree.
            tree.ProtectRepositoryItemDeleter = new ProtectRepositoryItemDeleter(() => fixture.Service.Repository("del-db")) { CurrentSystemName = StandInFixture.System };
            var node = Open(folder);
            // Only gone.txt is passed to DeleteFromCloud.
            tree.DeleteFromCloud(node.Children.Where(n => n.Name == "gone.txt").Cast<IRecoveryNode>().ToArray()).Wait();

            // The node's children lose gone.txt without another refresh.
            Assert.Equal("kept.txt", string.Join(",", node.Children.Select(n => n.Name)));
            // The service's own file list for that folder keeps only kept.txt.
            Assert.Equal("kept.txt", string.Join(",", fixture.Service.StandIn.Files.Load(StandInFixture.Login, StandInFixture.System).Files.Where(f => f.FolderPath == folder).Select(f => f.FileName)));
            var repository = fixture.Service.Repository("del-db");
            // The local protect database drops the deleted file too, while the other file stays.
            Assert.Null(repository.Find(folder + "/gone.txt"));
            Assert.NotNull(repository.Find(folder + "/kept.txt"));
        }

        [Fact]
        public void XDeltaRebuildsTheNewFileFromTheOldOne()
        {
            var dir = NewFolder();
            File.WriteAllText(dir + "/old", "the old content of a file");
            File.WriteAllText(dir + "/new", "the new content of a file");
            // MakeDelta writes the difference of new against old to delta. ApplyDelta rebuilds new
            // from old plus delta.
            XDelta.MakeDelta(dir + "/old", dir + "/new", dir + "/delta");
            XDelta.ApplyDelta(dir + "/old", dir + "/delta", dir + "/rebuilt");
            Assert.Equal("the new content of a file", File.ReadAllText(dir + "/rebuilt"));
        }
    }
}
