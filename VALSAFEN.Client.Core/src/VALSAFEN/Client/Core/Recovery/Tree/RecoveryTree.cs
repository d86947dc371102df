/*
 * Keeps the recovery browser's tree and sends every service call through Fetch, which runs the
 * call on a pool thread and posts the tree change it returns to the sync context. A result is
 * dropped if the requests were cancelled by then. A count of running fetches drives
 * RefreshingStateChanged, so the flag goes on with the first fetch and off with the last. Merge
 * keeps existing nodes by name and kind, so loaded children and versions survive a refresh, while
 * Search and DeleteFromCloud rebuild or prune the lists directly. Recovery and deletion walk the
 * service's folders rather than the loaded tree.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Operations.Logger;
using VALSAFEN.Client.Core.Domain.FileTree;
using VALSAFEN.Client.Core.Recovery.Queue;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;

namespace VALSAFEN.Client.Core.Recovery.Tree
{
    /// <summary>
    /// The account's backed-up data as a tree: computers, their folders and files, the versions of
    /// a file. Each refresh reads from the service in the background and changes the tree on the
    /// given context (the main thread), then raises NodeDidRefresh with the node whose children or
    /// versions changed (null for the top level). Known nodes are kept by name across refreshes;
    /// a refresh of the roots drops what was loaded below them, so it is fetched anew.
    /// </summary>
    public class RecoveryTree
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<RecoveryTree>();

        private readonly IRecoverServer recoverServer;
        private readonly IInfiniscaleAccount account;
        private readonly SynchronizationContext syncContext;
        private readonly IRecoveryNodeFactory nodeFactory;
        /// <summary>
        /// The roots list itself is edited only inside apply actions posted to the context.
        /// </summary>
        private readonly List<Node> roots = new List<Node>();
        /// <summary>
        /// Shared by every fetch started since the last CancelAllNetworkRequests; each Fetch
        /// captures its token at start, so swapping the source cancels only the fetches already
        /// running.
        /// </summary>
        private CancellationTokenSource cancel = new CancellationTokenSource();
        /// <summary>
        /// Number of fetches still running, changed only through Interlocked.
        /// </summary>
        private int refreshing;

        public RecoveryTree(IRecoverServer recoverServer, IInfiniscaleServer infiniscale, IInfiniscaleAccount account, SynchronizationContext syncContext, IRecoveryNodeFactory nodeFactory)
        {
            this.recoverServer = recoverServer ?? throw new ArgumentNullException(nameof(recoverServer));
            this.account = account;
            this.syncContext = syncContext;
            this.nodeFactory = nodeFactory ?? throw new ArgumentNullException(nameof(nodeFactory));
        }

        /// <summary>True while requests to the service run.</summary>
        public event Action<bool> RefreshingStateChanged;

        public event Action<IRecoveryNode> NodeDidRefresh;

        /// <summary>
        /// Set once a list of computers has been applied, by a roots refresh or a search; nothing
        /// here sets it back to false.
        /// </summary>
        public bool SystemsRefreshed { get; private set; }

        public int NumberOfRootNodes => roots.Count;

        /// <summary>The version the user chose for a file (by the file's id), recovered instead of the one by date.</summary>
        public IDictionary<long, long> FileIDFileVersionID { get; } = new ConcurrentDictionary<long, long>();

        /// <summary>
        /// Optional; when null, DeleteFromCloud deletes only on the service.
        /// </summary>
        public ProtectRepositoryItemDeleter ProtectRepositoryItemDeleter { get; set; }

        public IRecoveryNode RootNodeAtIndex(int index) => index >= 0 && index < roots.Count ? roots[index] as IRecoveryNode : null;

        public Task RefreshRootNodes()
        {
            // Loaded roots are emptied now, on the caller's thread, so the view shows them
            // unloaded until the new list of computers arrives; they are reloaded afterwards.
            var loaded = roots.OfType<RecoveryFolderNode>().Where(r => r.InfoLoaded).ToList();
            foreach (var root in loaded)
            {
                root.Children.Clear();
                root.InfoLoaded = false;
            }
            return Fetch(token =>
            {
                // Each computer name becomes a folder item so Merge treats it like any folder
                // entry.
                var systems = recoverServer.GetSystems(token).Select(s => new FileInfo { Type = FileItemType.Folder, Name = s }).ToList();
                return () =>
                {
                    Merge(roots, null, systems);
                    SystemsRefreshed = true;
                    NodeDidRefresh?.Invoke(null);
                    // Merge reuses the same node object for a known name, so Contains by reference
                    // finds the remembered roots; a computer that vanished is not fetched again.
                    foreach (var root in loaded.Where(roots.Contains))
                        RefreshChildrenForRecoveryFolderNode(root);
                };
            });
        }

        public Task RefreshChildrenForRecoveryFolderNode(RecoveryFolderNode node)
        {
            return Fetch(token =>
            {
                // The computer's name is passed as the system and the path below it separately; a
                // root itself is listed at "/" (see ServerPath).
                var items = recoverServer.GetFilesAndFolders(node.Root.Name, ServerPath(node), token);
                return () =>
                {
                    Merge(node.Children, node, items);
                    // Set only inside the posted action, so after a failed or cancelled fetch the
                    // folder stays unloaded and can be asked again.
                    node.InfoLoaded = true;
                    NodeDidRefresh?.Invoke(node);
                };
            });
        }

        public Task RefreshVersionsForFileNode(RecoveryFileNode node)
        {
            return Fetch(token =>
            {
                var versions = recoverServer.GetFileVersions(node.FileID, token).OrderByDescending(v => v.BackupDate).ToArray();
                return () =>
                {
                    node.FileVersions = versions;
                    NodeDidRefresh?.Invoke(node);
                };
            });
        }

        /// <summary>
        /// Shows, in place of the whole tree, the files whose name holds the text with the folders
        /// leading to them; an empty text brings the whole tree back.
        /// </summary>
        public Task Search(string text, Action<Exception> onError)
        {
            return Fetch(token =>
            {
                var systems = recoverServer.GetSystems(token);
                // Blank text leaves found null, and the apply step rebuilds the plain list of
                // computers; otherwise each computer is searched in turn with the trimmed text,
                // and computers with no hits are dropped.
                var found = string.IsNullOrWhiteSpace(text) ? null
                    : systems.Select(s => Tuple.Create(s, recoverServer.SearchFiles(s, text.Trim(), token))).Where(s => s.Item2.Length > 0).ToList();
                return () =>
                {
                    // With roots cleared, Merge knows no nodes, so every computer comes back as a
                    // fresh, unloaded folder.
                    roots.Clear();
                    if (found == null)
                        Merge(roots, null, systems.Select(s => new FileInfo { Type = FileItemType.Folder, Name = s }));
                    foreach (var system in found ?? Enumerable.Empty<Tuple<string, FileInfo[]>>())
                    {
                        Node root = FolderIn(roots, system.Item1, null);
                        foreach (var file in system.Item2)
                        {
                            // Empty segments are dropped, so a leading, trailing or doubled slash
                            // adds no empty-named folder, and a null Path puts the file under the
                            // computer. Example: Path "/Docs/Work" on computer A gives A, then
                            // Docs, then Work, then the file.
                            var folder = (file.Path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                                .Aggregate(root, (parent, name) => FolderIn(parent.Children, name, parent));
                            var node = nodeFactory.NewFileNode(file.Name, folder);
                            node.FileID = file.FileID;
                            folder.Children.Add(node);
                        }
                    }
                    SystemsRefreshed = true;
                    NodeDidRefresh?.Invoke(null);
                };
            }, onError);
        }

        /// <summary>
        /// Deletes the files and the files under the folders from the service, and from protect.db
        /// through ProtectRepositoryItemDeleter; then takes the nodes out of the tree.
        /// </summary>
        public Task DeleteFromCloud(IRecoveryNode[] nodes)
        {
            // Each passed node is cast to Node, so it must be a tree node.
            var list = (nodes ?? new IRecoveryNode[0]).Cast<Node>().ToList();
            // A null account does not block; only one that reports deleting disabled does.
            if (list.Count == 0 || account?.DeleteBackupDataEnabled == false)
                return Task.FromResult(0);
            return Fetch(token =>
            {
                // Grouped per computer: a file node gives its own path, a folder or computer node
                // every file listed under it on the service now.
                foreach (var system in list.GroupBy(n => n.Root.Name))
                {
                    var paths = system.SelectMany(n => n is RecoveryFileNode
                        ? new[] { n.FullPath }
                        : FilesUnder(recoverServer, system.Key, ServerPath(n), token).Select(f => f.Item2)).ToList();
                    recoverServer.DeleteFiles(system.Key, paths, token);
                    log.Info("{0} files of {1} deleted from the service", paths.Count, system.Key);
                    ProtectRepositoryItemDeleter?.DeleteItems(system.Key, paths);
                }
                return () =>
                {
                    // Nodes leave the tree only after every service call succeeded; any exception
                    // skips this step and leaves the tree as it was.
                    foreach (var node in list)
                        (node.Parent == null ? roots : node.Parent.Children).Remove(node);
                    // One refresh per distinct parent; a removed computer has a null parent, which
                    // raises NodeDidRefresh(null) for the top level.
                    foreach (var parent in list.Select(n => n.Parent).Distinct())
                        NodeDidRefresh?.Invoke(parent as IRecoveryNode);
                };
            });
        }

        /// <summary>One operation per node, each with its own cancellation.</summary>
        public IEnumerable<Tuple<BaseRecoverOperation, CancellationTokenSource>> CreateRecoverOperationsForNodes(IRecoveryNode[] nodes, string savePath, DateTime? date)
        {
            return (nodes ?? new IRecoveryNode[0]).Select(n =>
            {
                // Each operation has its own token source, not the tree's shared one, so
                // CancelAllNetworkRequests leaves recoveries running; the caller cancels them
                // through the returned source.
                var source = new CancellationTokenSource();
                var node = (Node)n;
                // The dictionary itself is handed over, so versions chosen after this call still
                // reach the operation when it runs.
                BaseRecoverOperation operation = new RecoverOperation(recoverServer, n, node.Root.Name, ServerPath(node), savePath, date, FileIDFileVersionID, source.Token);
                return Tuple.Create(operation, source);
            }).ToList();
        }

        /// <summary>Stops the running requests; what they bring back is dropped.</summary>
        public void CancelAllNetworkRequests()
        {
            // The old source is swapped out atomically and then cancelled; fetches started after
            // the swap use the new token.
            Interlocked.Exchange(ref cancel, new CancellationTokenSource()).Cancel();
        }

        /// <summary>
        /// Avoids a double slash at the root: ChildPath("/", "Docs") gives "/Docs",
        /// ChildPath("/Docs", "a.txt") gives "/Docs/a.txt".
        /// </summary>
        internal static string ChildPath(string path, string name) => (path == "/" ? string.Empty : path) + "/" + name;

        /// <summary>
        /// A computer node maps to "/" because its name is passed separately as the system.
        /// </summary>
        internal static string ServerPath(Node node) => node.Parent == null ? "/" : node.FullPath;

        /// <summary>The files under a folder on the service, each with its full path.</summary>
        internal static IEnumerable<Tuple<FileInfo, string>> FilesUnder(IRecoverServer server, string system, string path, CancellationToken token)
        {
            // Depth-first and lazy: a folder is listed on the service only when enumeration
            // reaches it, and its files are yielded in place.
            foreach (var item in server.GetFilesAndFolders(system, path, token))
            {
                var full = ChildPath(path, item.Name);
                if (item.Type != FileItemType.Folder)
                    yield return Tuple.Create(item, full);
                else
                    foreach (var file in FilesUnder(server, system, full, token))
                        yield return file;
            }
        }

        private void Merge(List<Node> children, Node parent, IEnumerable<FileInfo> items)
        {
            // The old children are copied and the list cleared, so the result holds exactly the
            // service's items in their order, reusing a known node when name and kind (folder or
            // file) match.
            var known = children.ToList();
            children.Clear();
            foreach (var item in items)
            {
                var folder = item.Type == FileItemType.Folder;
                var node = known.FirstOrDefault(n => n.Name == item.Name && n is RecoveryFolderNode == folder);
                var file = node as RecoveryFileNode;
                // A reused file whose service id changed loses its cached versions, so they are
                // read again for the new id.
                if (file != null && file.FileID != item.FileID)
                    file.FileVersions = null;
                if (node == null)
                    node = folder ? (Node)nodeFactory.NewFolderNode(item.Name, parent) : file = nodeFactory.NewFileNode(item.Name, parent);
                if (file != null)
                    file.FileID = item.FileID;
                children.Add(node);
            }
        }

        /// <summary>The folder of that name among the nodes, made (as loaded) when missing.</summary>
        private RecoveryFolderNode FolderIn(List<Node> nodes, string name, Node parent)
        {
            var folder = nodes.OfType<RecoveryFolderNode>().FirstOrDefault(n => n.Name == name);
            if (folder == null)
            {
                folder = nodeFactory.NewFolderNode(name, parent);
                // Marked loaded so the view does not fetch the folder's full listing in place of
                // the search results.
                folder.InfoLoaded = true;
                nodes.Add(folder);
            }
            return folder;
        }

        private Task Fetch(Func<CancellationToken, Action> work, Action<Exception> onError = null)
        {
            var token = cancel.Token;
            // Only the change from zero to one running fetch raises the event.
            if (Interlocked.Increment(ref refreshing) == 1)
                Post(() => RefreshingStateChanged?.Invoke(true));
            return Task.Run(() =>
            {
                try
                {
                    // The service calls run on the pool thread; the returned action, which changes
                    // the tree, runs only through Post.
                    var apply = work(token);
                    Post(() =>
                    {
                        // Checked again at apply time, so a cancel that comes after the work
                        // finished still drops its result.
                        if (!token.IsCancellationRequested)
                            apply();
                    });
                }
                catch (Exception e)
                {
                    log.Warn(e, "A request of the recovery tree failed");
                    // Every failure is logged; onError, when given, hears of it only if the
                    // requests were not cancelled.
                    if (onError != null && !token.IsCancellationRequested)
                        Post(() => onError(e));
                }
                finally
                {
                    // Runs on success, failure and cancel alike, so the count returns to zero and
                    // the state turns off after the last fetch.
                    if (Interlocked.Decrement(ref refreshing) == 0)
                        Post(() => RefreshingStateChanged?.Invoke(false));
                }
            });
        }

        private void Post(Action action)
        {
            // With no context the action runs at once on the calling thread, which for apply steps
            // is the pool thread.
            if (syncContext == null)
                action();
            else
                syncContext.Post(_ => action(), null);
        }
    }
}
