/*
 * Drives the macOS recovery screen: an NSBrowser shows a tree of backed-up items loaded from the
 * recovery server, and the user can restore the selected items into a chosen folder or delete them
 * from the cloud. Each login change clears the tree, recovery queue, processor and conflict
 * resolver on the main thread, and rebuilds them only when a user is logged in, so these fields
 * are null while logged out. Browser delegate callbacks read the tree through cached wrapper
 * objects, and tree events reload the matching browser column or the details pane. Queued recover
 * operations call back into ResolveFileAction when a target file exists, which shows a modal alert
 * on the main thread and can remember the answer for later conflicts. MFA state is checked on load
 * and before each delete or recover, and a failure shows an alert and logs the user out.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.Domain;
using VALSAFEN.Client.Core.Engine.FS;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Client.Core.Recovery;
using VALSAFEN.Client.Core.Recovery.Queue;
using VALSAFEN.Client.Core.Recovery.Tree;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Mac.Native;
using VALSAFEN.Client.Mac.UI.MainWindow.Recovery;
using VALSAFEN.Client.Mac.UI.Progress;
using VALSAFEN.Contracts;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Integration.Log4net;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac;
using DorbeVex.Client.Mac.Misc;
using CloseTypeHelper = VALSAFEN.Client.Mac.CloseTypeHelper;
using Logger = Operations.Logger.Logger;

namespace DorbeVex.ValleLin.Mac
{
    [Register("RecoveryViewController")]
    public class RecoveryViewController : NSLocalizableViewController, IOverrideFileResolver
    {
        private static readonly Operations.Logger.ILog log = Context.I.LogManager.GetLog<RecoveryViewController>();
        /// <summary>
        /// Null while no user is logged in and rebuilt by OnLoginStatusChanged on login; the code
        /// that reads it checks for null or copies it to a local first.
        /// </summary>
        private RecoveryTree recoveryTree;
        private RecoveryItemDetailsViewController detailsViewController;
        /// <summary>
        /// Replaced on each login; OnFailedFilesChanged ignores reports from any collector other
        /// than the one held here.
        /// </summary>
        private FailedFilesCollector failedFilesCollector;
        /// <summary>
        /// Latest failed-file list from the current collector; set to null when the user logs out.
        /// </summary>
        private FailedFile[] failedFiles;
        /// <summary>
        /// Passed to every recover operation as its override resolver; its function forwards each
        /// conflicting file name to ResolveFileAction.
        /// </summary>
        private FileResolverHelper resolveHelper;
        private IRecoveryProcessor recoveryProcessor;
        /// <summary>
        /// Null while logged out, so RecoverActionAsync and IsRecoveryInProgress see no queue until
        /// a login builds one.
        /// </summary>
        private OperationQueue recoveryQueue;
        /// <summary>
        /// Answer from the last conflict alert; returned directly when applyToAllOverrideAction is
        /// set, and reset to Skip on login change and before a new recovery on an idle queue.
        /// </summary>
        private OverrideAction lastUserOverrideAction = OverrideAction.Skip;
        /// <summary>
        /// Set from the alert's "Apply to All" checkbox; while true no further conflict alerts are
        /// shown.
        /// </summary>
        private bool applyToAllOverrideAction;
        /// <summary>
        /// Serializes recovery worker threads in ResolveFileAction so only one waits on a conflict
        /// alert at a time.
        /// </summary>
        private readonly object resolveFileSync = new object();
        private IUltraSafeMAXUserInteraction umaxInteraction;
        /// <summary>
        /// Keeps the event handlers from being added twice and tells Dispose whether there is
        /// anything to remove.
        /// </summary>
        private bool registeredForEvents;
        /// <summary>
        /// Set synchronously on logout, before the main-thread teardown runs, so browser
        /// column-change callbacks stop touching the tree at once.
        /// </summary>
        private bool logoutInProgress;

        /// <summary>
        /// Date picker created in LoadView; its selected date, or null for the latest versions, is
        /// passed into the recover operations.
        /// </summary>
        private Recovery.SelectDateViewController _selectDateViewController;

        #region object initialization

        public RecoveryViewController(IntPtr handle)
            : base(handle)
        {
            Initialize();
        }

        // Called when created from unmanaged code
        [Export("initWithCoder:")]
        public RecoveryViewController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Only this constructor supplies the passphrase interaction; the other constructors leave
        /// it null, which makes GetEncKey return null for UltraSafeMAX accounts.
        /// </summary>
        public RecoveryViewController(IUltraSafeMAXUserInteraction umaxInteraction)
            : this()
        {
            if (umaxInteraction == null)
            {
                throw new ArgumentNullException("umaxInteraction");
            }
            this.umaxInteraction = umaxInteraction;
        }

        // Call to load from the XIB/NIB file
        public RecoveryViewController()
            : base("RecoveryView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Every constructor calls Initialize once, and the flag makes a repeated call a no-op.
            if (!registeredForEvents)
            {
                NetworkStatusMonitor.NetworkStatusChanged += NetworkStatusDidChange;
                (NSApplication.SharedApplication.Delegate as AppDelegate).AppClosing += OnAppClosing;
                UserSession.Instance.LoginStateChanged += OnLoginStatusChanged;
                registeredForEvents = true;
            }
        }

        /// <summary>
        /// The network monitor, app delegate and user session hold references to these handlers, so
        /// they are removed here to stop callbacks into a disposed controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (browserView != null)
            {
                // Detaching the delegate stops the browser from calling the exported browser:
                // methods during teardown.
                browserView.Delegate = null;
            }
            if (registeredForEvents)
            {
                (NSApplication.SharedApplication.Delegate as AppDelegate).AppClosing -= OnAppClosing;
                NetworkStatusMonitor.NetworkStatusChanged -= NetworkStatusDidChange;
                UserSession.Instance.LoginStateChanged -= OnLoginStatusChanged;
                registeredForEvents = false;
            }
            base.Dispose(disposing);
        }

        #endregion

        public override void LoadView()
        {
            base.LoadView();
            // Account info is renewed before the view is used; on MFA failure the alert is shown
            // and the user logged out, but view setup still continues.
            if (!RefreshAndCheckMfa())
            {
                HandleMfaError(true);
            }

            _selectDateViewController = new Recovery.SelectDateViewController();
            // Keeps the date button's title in step with the picker.
            _selectDateViewController.SelectedDateChanged += RecoveryDateChangedHandler;

            // NSBrowser builds its cells from this prototype, which is why BrowserWillDisplayCell
            // can cast every cell to ImageTextCell.
            var imageTextCell = new ImageTextCell("");
            imageTextCell.IconXOffset = 2f;
            imageTextCell.IconYOffset = 0.5f;
            imageTextCell.FlipIcon = true;
            imageTextCell.LineBreakMode = NSLineBreakMode.TruncatingTail;
            imageTextCell.Editable = false;
            browserView.CellPrototype = imageTextCell;
            browserView.Titled = false;
            browserView.SeparatesColumns = false;

            // A user already logged in when the view loads raised no login event, so the tree and
            // queue are built here by calling the handler directly.
            if (UserSession.Instance.IsLoggedIn)
            {
                OnLoginStatusChanged(true);
            }
        }

        private void RecoveryDateChangedHandler(object sender, Recovery.SelectedDateChangedArgs args)
        {
            // A chosen date is shown as a short date; clearing it restores the label for the
            // latest file versions.
            if (args.Date.HasValue)
            {
                selectRecoveryDateButton.Title = args.Date.Value.ToShortDateString();
                return;
            }
            selectRecoveryDateButton.Title = VALSAFEN.Client.Mac.Properties.Resources.RecoveryView_LastFileVersions;
        }

        #region strongly typed View

        //strongly typed view accessor
        public new RecoveryView View
        {
            get
            {
                return (RecoveryView)base.View;
            }
        }
        #endregion

        public bool IsRecoveryInProgress
        {
            get
            {
                // Read once into a local so the null check and the IsIdle call see the same queue
                // even if a login change clears the field in between.
                var operationQueue = recoveryQueue;
                return operationQueue != null && !operationQueue.IsIdle();
            }
        }

        private void OnAppClosing(AppClosingEventArgs eventArgs)
        {
            // Another handler already cancelled the close, so no prompt is needed.
            if (eventArgs.Cancel)
            {
                return;
            }
            if (IsRecoveryInProgress)
            {
                using(var confirmationAlert = new NSAlert())
                {
                    confirmationAlert.AlertStyle = NSAlertStyle.Critical;
                    confirmationAlert.MessageText = VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_OnAppClosing_Attention_recovery_is_in_progress;
                    confirmationAlert.InformativeText = String.Format(VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_OnAppClosing_Would_you_like_to_stop_recovery, CloseTypeHelper.ToLocalizedString(eventArgs.CloseType));
                    confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.ProgressWindowController_no);
                    confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.Yes);

                    // Buttons were added as No then Yes, so First keeps the app open by cancelling
                    // the close and Second stops all running recover operations and lets it close.
                    var confirmationResult = (NSAlertButtonReturn)(int)confirmationAlert.RunModal();
                    if (confirmationResult == NSAlertButtonReturn.First)
                    {
                        eventArgs.Cancel = true;
                    }
                    else if (confirmationResult == NSAlertButtonReturn.Second)
                    {
                        ProgressWindowController.DefaultProgressWindowController.CancelAllRecoverOperations();
                    }
                }
            }
        }

        private void NetworkStatusDidChange(bool connected)
        {
            // Pending tree requests are cancelled only on disconnect; reconnecting does not
            // restart them.
            if (!connected && recoveryTree != null)
            {
                recoveryTree.CancelAllNetworkRequests();
            }
        }

        /// <summary>
        /// Returns null when the user cancels the passphrase prompt or no interaction object was
        /// supplied, and callers then abort quietly. UltraSafeMAX accounts use a locally held,
        /// encrypted passphrase; all other types let the backup server supply the key.
        /// </summary>
        private async Task<IEncKey> GetEncKey()
        {
            switch (UserSession.Instance.AccountInfo.SecurityType)
            {
                case SecurityType.UltraSafeMAX:
                    if (umaxInteraction == null)
                    {
                        log.Error("UltraSafeMAX user interaction object is not provided");
                        return null;
                    }
                    log.Info("Asking for passphrase.");
                    System.Security.SecureString passPhrase = await umaxInteraction.AskForPassPhraseAndValidate();
                    if (passPhrase == null)
                    {
                        log.Info("Passphrase is not provided.");
                        return null;
                    }
                    var infiniscaleServer = UserSession.Instance.InfiniscaleServer;
                    // The passphrase leaves its SecureString only to be encrypted at once, and
                    // LocalEncKey receives the encrypted form with the server login.
                    string encryptedPassphrase = StringEncryption.Encrypt(passPhrase.ToInsecureString(), null);
                    return new LocalEncKey(infiniscaleServer, infiniscaleServer.Credentials.Login, encryptedPassphrase);
                default:
                    return new RemoteEncKey(UserSession.Instance.BackupServer);
            }
        }

        private bool CheckMfa()
        {
            return UserSession.Instance.AccountInfo.MfaState.IsSuccess();
        }

        /// <summary>
        /// A failed renewal is only logged; the MFA check then runs on whatever account info the
        /// session already holds.
        /// </summary>
        private bool RefreshAndCheckMfa()
        {
            var userSession = UserSession.Instance;
            try
            {
                userSession.RenewAccountInfo();
            }
            catch (Exception e)
            {
                log.Error(e, "Error occured during account info renew.");
            }

            return CheckMfa();
        }

        /// <summary>
        /// With forceLogout the user is logged out and the progress window closed after the
        /// alert is shown. logoutInProgress is set before Logout so browser callbacks stop right
        /// away.
        /// </summary>
        private void HandleMfaError(bool forceLogout)
        {
            // The alert text includes the MFA state description so the user sees why access was
            // refused.
            var accountInfo = UserSession.Instance.AccountInfo;
            var errorMsg = String.Format(VALSAFEN.Client.Mac.Properties.Resources.MFA_authentication_problem,
                accountInfo.MfaState.Description());

            using (var alert = new NSAlert {AlertStyle = NSAlertStyle.Informational, MessageText = errorMsg})
            {
                alert.RunSheetModal(View.Window);
            }

            if (!forceLogout)
                return;

            // Set before Logout, so browser callbacks are already blocked when the login-change
            // handler starts tearing the tree down.
            logoutInProgress = true;
            UserSession.Instance.Logout();

            var progressWindow = ProgressWindowController.DefaultProgressWindowController.Window;

            // Any visible progress window is closed, since its entries belong to the logged-out
            // session.
            if (progressWindow.IsVisible)
                progressWindow.Close();
        }

        /// <summary>
        /// Shown as a sheet on the view's window, so View.Window must exist when this is called.
        /// </summary>
        private void AlertError(string msg)
        {
            using (var alert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Critical, 
                MessageText = msg
            })
            {
                alert.RunSheetModal(View.Window);
            }
        }

        /// <summary>
        /// Called by recover operations through FileResolverHelper, usually on worker threads, once
        /// per target file that already exists; returns Skip, Replace or CancelOperations.
        /// </summary>
        public OverrideAction ResolveFileAction(string fileName)
        {
            // Fast path without locking once the user ticked "Apply to All".
            if (applyToAllOverrideAction)
            {
                return lastUserOverrideAction;
            }
            // One-element array lets the alert lambda hand its answer back to this method after
            // InvokeOnMainThread returns.
            OverrideAction[] result = {OverrideAction.Skip};

            // The alert must run on the main thread because AppKit UI may only be touched there.
            // Off the main thread, InvokeOnMainThread blocks the recovery worker until the user
            // answers, and the workers ask one at a time.
            Action action = () =>
            {
                using (var confirmationAlert = new NSAlert {AlertStyle = NSAlertStyle.Critical})
                {
                    confirmationAlert.Window.Title = VALSAFEN.Client.Mac.Properties.Resources.Recovery;
                    confirmationAlert.MessageText =
                        String.Format(VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_ResolveFileAction_item_already_exists, System.IO.Path.GetFileName(fileName), System.IO.Path.GetDirectoryName(fileName));
                    confirmationAlert.InformativeText =
                        VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_ResolveFileAction_item_already_exists_info;
                    confirmationAlert.ShowsSuppressionButton = true;
                    confirmationAlert.SuppressionButton.Title = VALSAFEN.Client.Mac.Properties.Resources.Apply_to_All;
                    confirmationAlert.SuppressionButton.State = NSCellStateValue.Off;
                    confirmationAlert.SuppressionButton.Cell.ControlSize = NSControlSize.Small;
                    confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.Skip);
                    confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.Stop);
                    confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.Replace);

                    // Buttons were added as Skip, Stop, Replace, so First, Second and Third map to
                    // those actions in that order.
                    var confirmationResult = (NSAlertButtonReturn) (int) confirmationAlert.RunModal();
                    if (confirmationResult == NSAlertButtonReturn.First)
                    {
                        lastUserOverrideAction = OverrideAction.Skip;
                    }
                    else if (confirmationResult == NSAlertButtonReturn.Second)
                    {
                        lastUserOverrideAction = OverrideAction.CancelOperations;
                        // Stop also cancels every queued recover operation, not just the one that
                        // asked.
                        ProgressWindowController.DefaultProgressWindowController.CancelAllRecoverOperations();
                    }
                    else if (confirmationResult == NSAlertButtonReturn.Third)
                    {
                        lastUserOverrideAction = OverrideAction.Replace;
                    }
                    // With the box ticked, for example after choosing Replace, later conflicts
                    // return Replace without a prompt until a login change or a new recovery on an
                    // idle queue clears it.
                    applyToAllOverrideAction = confirmationAlert.SuppressionButton.State == NSCellStateValue.On;
                }
                // Copies the shared answer into result, so the caller gets this alert's choice, or
                // the earlier one if no button matched.
                result[0] = lastUserOverrideAction;
            };
            // On the main thread the alert runs directly without the lock; InvokeOnMainThread
            // would not be needed there.
            if (NSThread.IsMain)
            {
                action();
            }
            else
            {
                // A worker that waited for another's dialog reads the "Apply to All" answer again.
                lock (resolveFileSync)
                {
                    if (applyToAllOverrideAction)
                    {
                        return lastUserOverrideAction;
                    }
                    InvokeOnMainThread(action);
                }
            }

            // Holds Skip unless the alert lambda ran and stored the user's answer.
            return result[0];
        }

        /// <summary>
        /// Animated while the tree reports a refresh in progress.
        /// </summary>
        private void Progress(bool progress)
        {
            if (progress)
            {
                progressIndicator.StartAnimation(this);
            }
            else
            {
                progressIndicator.StopAnimation(this);
            }
        }

        /// <summary>
        /// Raised by the user session and also called from LoadView; the real work is posted to the
        /// main thread because it touches AppKit views and rebuilds state used there.
        /// </summary>
        private void OnLoginStatusChanged(bool loggedIn)
        {
            // Updated before the posted block runs so browser callbacks arriving in the meantime
            // already see the logout.
            logoutInProgress = !loggedIn;
            BeginInvokeOnMainThread(() =>
            {
                if (searchField != null)
                    searchField.StringValue = "";

                // Everything from the previous session is cleared first, so a login always starts
                // from a fresh tree, queue and conflict answer.
                recoveryQueue = null;
                recoveryProcessor = null;
                applyToAllOverrideAction = false;
                lastUserOverrideAction = OverrideAction.Skip;
                if (failedFilesCollector != null)
                {
                    failedFilesCollector.FailedFilesChanged -= OnFailedFilesChanged;
                    failedFilesCollector = null;
                    // Both the field and the argument are now null, so the collector check passes
                    // and failedFiles is cleared to null.
                    OnFailedFilesChanged(failedFilesCollector, null);
                }
                if (recoveryTree != null)
                {
                    recoveryTree.RefreshingStateChanged -= OnTreeRefreshingStateChanged;
                    recoveryTree.NodeDidRefresh -= OnTreeNodeDidRefresh;
                    // Handlers are detached before the old tree's requests are cancelled, so late
                    // refresh results cannot reload the browser.
                    recoveryTree.CancelAllNetworkRequests();
                    recoveryTree = null;
                }
                if (resolveHelper != null)
                {
                    resolveHelper.ResolveFileFunc = null;
                    resolveHelper = null;
                }
                if (browserView != null)
                {
                    // Column 0 is reloaded with no tree, which yields zero root rows and empties
                    // the browser.
                    browserView.ReloadColumn(0);
                }
                if (loggedIn)
                {
                    failedFilesCollector = new FailedFilesCollector();
                    failedFilesCollector.FailedFilesChanged += OnFailedFilesChanged;

                    // The processor gets the temp folder, a delta implementation and the streaming
                    // threshold and extensions from app config.
                    recoveryProcessor = new MacRecoveryProcessor(System.IO.Path.GetTempPath(),
                        new XDeltaMac(), ThisApp.Config.StreamRecoverThreshold, ThisApp.Config.NonStreamRecoverExtensions, new MacDotNetFileSystem());
                    // SynchronizationContext.Current is read inside the main-thread block, so the
                    // tree receives the main thread's context.
                    recoveryTree = new RecoveryTree(UserSession.Instance.RecoverServer,
                        UserSession.Instance.InfiniscaleServer, UserSession.Instance.AccountInfo,
                        System.Threading.SynchronizationContext.Current, new MacRecoveryNodeFactory());
                    var macProtectRepositoryItemDeleter = new MacProtectRepositoryItemDeleter();
                    macProtectRepositoryItemDeleter.CurrentSystemName = ThisApp.Config.GetComputerName();
                    recoveryTree.ProtectRepositoryItemDeleter = macProtectRepositoryItemDeleter;
                    // Details pane shares the new tree and is returned as the preview for leaf
                    // items.
                    detailsViewController = new RecoveryItemDetailsViewController(recoveryTree);

                    recoveryTree.RefreshingStateChanged += OnTreeRefreshingStateChanged;
                    recoveryTree.NodeDidRefresh += OnTreeNodeDidRefresh;
                    // Handlers are attached before the first refresh so its completion reaches the
                    // browser and the spinner.
                    recoveryTree.RefreshRootNodes();

                    recoveryQueue = new OperationQueue(2);

                    resolveHelper = new FileResolverHelper();
                    // The lambda routes conflicts from recover operations to this controller's
                    // alert.
                    resolveHelper.ResolveFileFunc = filename => ResolveFileAction(filename);
                }
                else
                {
                    // On logout pending progress entries from the old session are removed.
                    ProgressWindowController.DefaultProgressWindowController.RemoveAllProgressEntries();
                }
            });

        }

        private void OnFailedFilesChanged(FailedFilesCollector collector, FailedFile[] files)
        {
            // Reports from a collector replaced by a later login are ignored.
            if(collector == failedFilesCollector)
            {
                failedFiles = files;
                if (failedFiles != null && failedFiles.Length > 0)
                {
                    // Only the last entry of the list is written to the console.
                    var lastFailed = files[files.Length - 1];
                    Console.WriteLine("Failed {0}, error {1}", lastFailed.Path, lastFailed.Exception);
                }
            }
        }

        /// <summary>
        /// With forceRefresh false, used on column changes, only nodes whose info is not yet loaded
        /// are fetched; true, from the refresh button, reloads the roots and every selected node.
        /// </summary>
        private void RefreshInfoForSelectedNode(bool forceRefresh)
        {
            if(recoveryTree == null)
            {
                return;
            }
            var selectedNodes = SelectedNodes();
            // No selection: the root nodes are loaded if never loaded before or when forced.
            if (selectedNodes == null)
            {
                if (forceRefresh || !recoveryTree.SystemsRefreshed)
                {
                    recoveryTree.RefreshRootNodes();
                }
                return;
            }
            if (forceRefresh)
            {
               recoveryTree.RefreshRootNodes();
            }
            foreach (var selectedNode in selectedNodes)
            {
                if (forceRefresh || !selectedNode.InfoLoaded)
                {
                    // Containers reload their children and files reload their versions; the casts
                    // rely on IsContainer matching the concrete node type.
                    if (selectedNode.IsContainer)
                    {
                        recoveryTree.RefreshChildrenForRecoveryFolderNode((RecoveryFolderNode)selectedNode);
                    }
                    else
                    {
                        recoveryTree.RefreshVersionsForFileNode((RecoveryFileNode)selectedNode);
                    }
                }
            }
        }

        private void OnTreeNodeDidRefresh(IRecoveryNode node)
        {

            // A null node stands for the root list, shown in column 0.
            if(node == null)
            {
                browserView.ReloadColumn(0);
                return;
            }
            if (node.IsContainer)
            {
                // Column 0 has no parent item, so the search starts at column 1 and reloads the
                // first column whose parent wraps the refreshed folder.
                for (int col = 1; col <= browserView.LastColumn; col++)
                {
                    var wrapper = browserView.ParentForItems(col) as NodeNSObjectWrapper;
                    if (wrapper != null && wrapper.Node == node)
                    {
                        browserView.ReloadColumn(col);
                        break;
                    }
                }
            }
            else
            {
                // File nodes refresh their versions, which only the details pane shows.
                if (detailsViewController != null)
                {
                    detailsViewController.UpdateUI();
                }
            }
        }

        private void OnTreeRefreshingStateChanged(bool refreshing)
        {
            Progress(refreshing);
        }

        /// <summary>
        /// Returns null when there is no tree, no selected column or no selected row, never an
        /// empty array.
        /// </summary>
        private IRecoveryNode[] SelectedNodes()
        {
            if (recoveryTree == null)
                return null;

            var col = browserView.SelectedColumn();
            if (col < 0)
            {
                return null;
            }
            NSIndexSet nsIndexSet = browserView.SelectedRowIndexes(col);
            if (nsIndexSet.Count < 1)
            {
                return null;
            }
            // Each selected row index of the selected column is mapped to its wrapped node; rows 0
            // and 2 in column 1 give two nodes in that order.
            return Array.ConvertAll(nsIndexSet.ToArray(), (nuint idx) => { return ((NodeNSObjectWrapper)browserView.GetItem((nint)idx, col)).Node; });
        }

        /// <summary>
        /// Both buttons need at least one selected node; the delete button is also hidden unless
        /// the account allows deleting backup data.
        /// </summary>
        private void UpdateButtons()
        {
            var selectedNodes = SelectedNodes();
            if (recoverButton != null)
                recoverButton.Enabled = selectedNodes != null && selectedNodes.Length > 0;
            if (deleteButton != null)
            {
                deleteButton.Enabled = selectedNodes != null && selectedNodes.Length > 0;
                deleteButton.Hidden = !UserSession.Instance.AccountInfo.DeleteBackupDataEnabled;
            }
        }

        /// <summary>
        /// NSBrowser calls this when the rightmost column changes, which follows a selection
        /// change.
        /// </summary>
        [Export("browser:didChangeLastColumn:toColumn:")]
        private void BrowserDidChangeLastColumn(NSBrowser browser, nint oldCol, nint newCol)
        {
            // Skips loading while a logout is under way, since the tree is about to be cleared.
            if (logoutInProgress)
            {
                return;
            }
            RefreshInfoForSelectedNode(false);
            UpdateButtons();
        }

        [Export("browser:numberOfChildrenOfItem:")]
        private nint BrowserItemNumberOfChildren(NSBrowser browser, NodeNSObjectWrapper item)
        {
            if (item == null)
            {
                // A null item means the browser asks for the root level, which is empty while
                // logged out.
                return (recoveryTree != null ? recoveryTree.NumberOfRootNodes : 0);
            }
            return item.Node.NodesCount;
        }

        /// <summary>
        /// Supplies the wrapper for a child at index; null when there is no tree or the child is
        /// not an IMacRecoveryNode.
        /// </summary>
        [Export("browser:child:ofItem:")]
        private NodeNSObjectWrapper BrowserChildForItem(NSBrowser browser, nint index, NodeNSObjectWrapper item)
        {
            IMacRecoveryNode node = null;
            if (item == null)
            {
                node = (recoveryTree != null ? recoveryTree.RootNodeAtIndex((int) index) as IMacRecoveryNode : null);
            }
            else
            {
                node = item.Node.GetRecoveryNodeChild((int)index) as IMacRecoveryNode;
            }
            if (node == null)
            {
                return null;
            }
            // The wrapper is cached on the node so repeated requests for the same node return the
            // same object instead of a new one.
            if(node.Wrapper == null)
            {
                node.Wrapper = new NodeNSObjectWrapper(node);
            }
            return node.Wrapper;
        }

        private bool NodeIsNull(NodeNSObjectWrapper item)
        {
            return (item == null || item.Node == null);
        }

        /// <summary>
        /// Null items or wrappers without a node are never treated as leaves.
        /// </summary>
        [Export("browser:isLeafItem:")]
        private bool BrowserIsLeafItem(NSBrowser browser, NodeNSObjectWrapper item)
        {
            return !NodeIsNull(item) && !item.Node.IsContainer;
        }

        /// <summary>
        /// The browser shows the node's RecoveryName, or nothing for an empty wrapper.
        /// </summary>
        [Export("browser:objectValueForItem:")]
        private NSObject BrowserObjectValueForItem(NSBrowser browser, NodeNSObjectWrapper item)
        {
            if (!NodeIsNull(item))
            {
                return new NSString(item.Node.RecoveryName);
            }
            return null;
        }

        [Export("browser:willDisplayCell:atRow:column:")]
        private void BrowserWillDisplayCell(NSBrowser browser, NSCell aCell, nint row, nint col)
        {
            // Every cell comes from the ImageTextCell prototype set in LoadView, so the cast
            // holds; icon and name are refreshed each time a cell is drawn.
            ImageTextCell imageTextCell = (ImageTextCell)aCell;
            NodeNSObjectWrapper nodeNSObjectWrapper = (NodeNSObjectWrapper)browser.GetItem(row, col);
            if (!NodeIsNull(nodeNSObjectWrapper))
            {
                imageTextCell.Icon = nodeNSObjectWrapper.Node.Icon;
                imageTextCell.StringValue = nodeNSObjectWrapper.Node.RecoveryName;
            }
        }

        /// <summary>
        /// The same details controller serves every leaf; it shows whichever file node the tree
        /// last refreshed.
        /// </summary>
        [Export("browser:previewViewControllerForLeafItem:")]
        private NSViewController BrowserPreviewViewController(NSBrowser browser, NodeNSObjectWrapper item)
        {
            return detailsViewController;
        }

        [Export("browser:shouldSizeColumn:forUserResize:toWidth:")]
        private nfloat BrowserShouldSizeColumn(NSBrowser browser, nint col, bool isUserResize, nfloat suggestedWidth)
        {
            // Only programmatic sizing is changed; a width dragged by the user is kept as
            // suggested.
            if (!isUserResize)
            {
                NodeNSObjectWrapper item = (NodeNSObjectWrapper)browser.ParentForItems(col);
                if (BrowserIsLeafItem(browser, item))
                {
                    // A column whose parent item is a leaf is the preview column after a file,
                    // which gets a fixed width of 230 points.
                    suggestedWidth = 230f;
                }
            }
            return suggestedWidth;
        }

        /// <summary>
        /// Outlets are connected from the nib and are null before the view loads, hence the null
        /// checks elsewhere.
        /// </summary>
        [Outlet]
        NSBrowser browserView
        {
            get;
            set;
        }

        [Outlet]
        NSButton deleteButton
        {
            get;
            set;
        }

        [Outlet]
        NSProgressIndicator progressIndicator
        {
            get;
            set;
        }

        [Outlet]
        NSButton recoverButton
        {
            get;
            set;
        }

        [Outlet]
        NSProgressIndicator recoveryProgressIndicator
        {
            get;
            set;
        }

        [Outlet]
        NSSearchField searchField
        {
            get;
            set;
        }

        [Outlet]
        NSButton selectRecoveryDateButton
        {
            get;
            set;
        }

        /// <summary>
        /// The key is used only as a gate: a cancelled passphrase prompt or missing interaction
        /// stops the delete before any confirmation.
        /// </summary>
        [Action("deleteAction:")]
        private async void deleteAction(NSObject sender)
        {
            IEncKey encKey = await GetEncKey();
            if (encKey == null)
            {
                return;
            }
            // MFA is checked after the prompt, and a failure logs the user out.
            if (!CheckMfa())
            {
                HandleMfaError(true);
                return;
            }
            using (var confirmationAlert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Critical
            })
            {
                confirmationAlert.Window.Title = VALSAFEN.Client.Mac.Properties.Resources.Delete;
                confirmationAlert.MessageText = VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_deleteAction_permanently_delete_confirmation;
                confirmationAlert.InformativeText = VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_deleteAction_confirmation;
                confirmationAlert.ShowsSuppressionButton = false;
                confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_deleteAction_Delete_Items);
                confirmationAlert.AddButton(VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_deleteAction_Cancel);

                // Only the first button, Delete Items, deletes; the tree is copied to a local in
                // case a logout cleared the field while the alert was open.
                if (confirmationAlert.RunModal() == (int)NSAlertButtonReturn.First)
                {
                    var tree = recoveryTree;
                    if (tree != null)
                    {
                        // Deletes the nodes selected at confirmation time from the cloud.
                        tree.DeleteFromCloud(SelectedNodes());
                    }
                }
            }
        }

        [Action("recoverAction:")]
        private void RecoverAction(NSObject sender)
        {
            // Kept synchronous for the Action export; the async work runs without being awaited
            // here.
            RecoverActionAsync(sender);
        }

        async void RecoverActionAsync(NSObject sender)
        {
            // One recovery session at a time: while the queue is busy the user is told so and the
            // progress window is brought forward.
            if (!recoveryQueue.IsIdle())
            {
                using (var alert = new NSAlert {AlertStyle = NSAlertStyle.Informational, MessageText = VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_RecoverAction_Recovery_session_is_still_in_progress})
                {
                    alert.RunSheetModal(View.Window);
                }
                
                ProgressWindowController.DefaultProgressWindowController.ShowWindow(this);
                return;
            }
            // Selection is captured before the passphrase prompt and folder panel, so those
            // dialogs cannot change which nodes are recovered.
            IRecoveryNode[] nodesToRecover = SelectedNodes();
            IEncKey encKey = await GetEncKey();
            if (encKey == null)
            {
                return;
            }
            using (var panel = NSOpenPanel.OpenPanel)
            {
                panel.CanCreateDirectories = true;
                panel.ShowsHiddenFiles = false;
                panel.CanChooseDirectories = true;
                panel.CanChooseFiles = false;
                panel.AllowsMultipleSelection = false;
                panel.Prompt = VALSAFEN.Client.Mac.Properties.Resources.Recover;

                // The folder panel accepts a single directory, which may be created from the
                // panel.
                var dialogResult = (NSPanelButtonType)(int)panel.RunModal();

                // MFA is rechecked after the panel closes, because the dialogs may have been open
                // for a long time.
                if (!CheckMfa())
                {
                    HandleMfaError(true);
                    return;
                }

                if (dialogResult == NSPanelButtonType.Ok)
                {
                    System.Security.SecureString secret;
                    try
                    {
                        // The secret is fetched off the main thread; any failure is logged and
                        // shown humanized, and nothing is queued.
                        secret = await Task.Run(() => encKey.GetSecret(System.Threading.CancellationToken.None));
                    }
                    catch (Exception exception)
                    {
                        log.Error(exception);
                        AlertError(ExceptionHumanizer.Instance.Humanize(exception));
                        return;
                    }
                    // Copied to locals because a logout while the dialog or the secret fetch was
                    // pending nulls the fields; then there is nothing to recover with.
                    var tree = recoveryTree;
                    var queue = recoveryQueue;
                    if (tree == null || queue == null)
                    {
                        return;
                    }
                    // A new session on an idle queue forgets the previous "Apply to All" answer so
                    // conflicts are asked about again.
                    if (queue.IsIdle())
                    {
                        applyToAllOverrideAction = false;
                        lastUserOverrideAction = OverrideAction.Skip;
                    }
                    CultureKeeper.ApplyCulture();

                    var progressWindowController = ProgressWindowController.DefaultProgressWindowController;
                    // A null date leaves the choice of versions to the tree.
                    DateTime? selected = _selectDateViewController?.SelectedDate;

                    // Each tuple's first item is the operation to run and the second is handed to
                    // the progress window with it.
                    foreach (var operationTuple in tree.CreateRecoverOperationsForNodes(nodesToRecover,
                        panel.Url.Path, selected))
                    {
                        // Every operation receives the shared secret, processor and conflict
                        // resolver before it is watched and queued.
                        operationTuple.Item1.Secret = secret;
                        operationTuple.Item1.RecoveryProcessor = recoveryProcessor;
                        operationTuple.Item1.OverrideFileResolver = resolveHelper;
                        progressWindowController.WatchOnRecoverOperation(operationTuple.Item1, operationTuple.Item2);
                        queue.AddOperation(operationTuple.Item1);
                    }
                    // Old detail entries are cleared after queuing and the progress window is
                    // shown for the new session.
                    progressWindowController.RemoveAllDetailEntries();
                    progressWindowController.ShowWindow(this);
                }
            }
        }

        [Action("refreshAction:")]
        private void RefreshAction(NSObject sender)
        {
            // Forced refresh reloads the roots and every selected node, even ones already loaded.
            RefreshInfoForSelectedNode(true);
        }

        [Action("searchFieldAction:")]
        private void searchFieldAction(NSObject sender)
        {
            if(recoveryTree != null)
            {
                // A failed search shows a generic alert; the exception is not shown to the user.
                recoveryTree.Search(searchField.StringValue, ex =>
                {
                    AlertError(VALSAFEN.Client.Mac.Properties.Resources.RecoveryViewController_Search_Failed);
                });
            }
        }

        [Action("selectRecoveryDateAction:")]
        private void selectRecoveryDateAction (NSObject sender) {
            // The popover is anchored to the button that sent the action.
            _selectDateViewController.ShowPopover((NSView)sender);
        }

        /// <summary>
        /// Disposes each outlet that is set and nulls it, so later null checks see it as gone.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (browserView != null) {
                browserView.Dispose ();
                browserView = null;
            }

            if (deleteButton != null) {
                deleteButton.Dispose ();
                deleteButton = null;
            }

            if (progressIndicator != null) {
                progressIndicator.Dispose ();
                progressIndicator = null;
            }

            if (recoverButton != null) {
                recoverButton.Dispose ();
                recoverButton = null;
            }

            if (recoveryProgressIndicator != null) {
                recoveryProgressIndicator.Dispose ();
                recoveryProgressIndicator = null;
            }

            if (searchField != null) {
                searchField.Dispose ();
                searchField = null;
            }

            if (selectRecoveryDateButton != null) {
                selectRecoveryDateButton.Dispose ();
                selectRecoveryDateButton = null;
            }
        }
    }
}
