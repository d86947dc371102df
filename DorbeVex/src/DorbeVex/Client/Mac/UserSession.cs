/*
 * Holds the process-wide login session as a lazily created singleton. It keeps the backup file
 * filter and a general web access object, and after Login it also holds the per-user servers,
 * transfer client, database factory, cached password and user configuration. Each web call
 * registers its CancellationTokenSource with a start time in a set guarded by cancelSourceSync. A
 * 5-second timer cancels a registered call when the network has been unseen for more than 10
 * seconds or the call has run more than 72 seconds, and the caller turns that cancellation into
 * NetworkLostException or OperationTimeoutException. Login and Logout set IsLoggedIn, which raises
 * LoginStateChanged on the context captured at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DorbeVex.Client.Mac.MfaWizard;
using Operations.Logger;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Client.Core.DB.Repositories.Mac;
using VALSAFEN.Client.Core.DB.Repositories.Mac.Schemes;
using VALSAFEN.Client.Core.Domain.FileSet.Mac;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Engine.Filters;
using VALSAFEN.Client.Core.Upload;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Client.Core.Web.SignUp;
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Mac.Native;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.Client.Mac.UI.UltraSafeMAX;
using VALSAFEN.Contracts.Infiniscale;
using DorbeVex.Client.Mac;

namespace DorbeVex.Client.Mac
{
    public class UserSession : Policies.FileFolderPolicy.IRetentionPolicySession
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<UserSession>();
        /// <summary>
        /// Runs once, on the first read of Instance. The context captured here decides which thread
        /// gets LoginStateChanged, so the first access should come from the UI thread.
        /// </summary>
        private UserSession()
        {
                     // A lambda is passed, so whatever reads it sees the current accountInfo
                     // rather than the null value present at construction.
                     Context.I.LogManager.NDC.Attach(() => accountInfo);
            syncContext = SynchronizationContext.Current;

            
            Filter systemFilesFilter =
	            Wildcards.MacSystemFiles().Not();
            // Rejects only entries that are hidden and also match the system-hidden wildcards;
            // hidden files outside those wildcards pass.
            Filter userHiddenFilesFilter =
	            Filter.By(entry => entry.HasAttribute(FileAttributes.Hidden))
		            .And(Wildcards.MacSystemHiddenFiles())
	                .Not();

            var filterIntermediateRoot = new FilterByWildcard();
            filterIntermediateRoot.AddWildcard(FileSystemUtilities.IntermediateRoot, false);
            
            var workingFolderPath = ThisApp.AppWorkingFolder;

            // An entry passes only if every part holds: not a system file, not a hidden system
            // file, not under the intermediate root, not under the app working folder
            // (case-insensitive prefix) and a regular file.
            fileFilter = 
	            systemFilesFilter
		            .And(userHiddenFilesFilter)
		            .And(filterIntermediateRoot.Not())
		            .And(Filter.By(entry => !entry.Path.StartsWith(workingFolderPath, StringComparison.OrdinalIgnoreCase)))
		            .And(new FileIsRegular());
            
            // Built without server names; Login builds a separate binding from the account's
            // backup and upload server names.
            webAccess = WebAccess.New(ThisApp.BuildWebBinding(null, null));
            
            // Due time 0 makes the first check run at once, then every 5000 ms on a pool thread;
            // the field keeps the timer referenced.
            checkNetworkConnectionTimer = new Timer(o =>
            {
                CheckNetworkConnection();
            }, null, 0, 5000);

        }

        private void CheckNetworkConnection()
        {
            DateTime currentTime = DateTime.Now;

            // lastConnectedTime moves only while connected, so NetworkNotAvailable measures the
            // time since the connection was last seen.
            if (NetworkStatusMonitor.IsConnected)
            {
                lastConnectedTime = currentTime;
            }

            // The lock is held while iterating because callers add and remove sources at the same
            // time; HasTimedOutForSource takes the same lock again on this thread, which Monitor
            // allows.
            lock (cancelSourceSync)
            {
                foreach (var src in servicesCancelSources)
                {
                    // Example: a call registered at 12:00:00 on a connected network is cancelled
                    // by the first tick after 12:01:12; if the connection was last seen at
                    // 12:00:05, the first tick after 12:00:15 cancels every registered call.
                    if (NetworkNotAvailable || HasTimedOutForSource(src.Item1))
                    {
                        src.Item1.Cancel();
                    }
                }
            }
        }

        private bool NetworkNotAvailable
        {
            get { return (DateTime.Now - lastConnectedTime).TotalSeconds > 10; }
        }


        /// <summary>
        /// The set is read under cancelSourceSync, since SignUp and the other callers check it
        /// outside the lock after cancellation.
        /// </summary>
        private bool HasTimedOutForSource(CancellationTokenSource src)
        {
            Tuple<CancellationTokenSource, DateTime> item;
            lock (cancelSourceSync)
                item = servicesCancelSources.FirstOrDefault(i => i.Item1 == src);
            // A source that is no longer registered counts as not timed out.
            if (item != null)
            {
                // The 72-second limit is counted from registration, not from the last network
                // activity.
                return (DateTime.Now - item.Item2).TotalSeconds > 72;
            }
            return false;
        }

        /// <summary>
        /// Each entry pairs a source with its registration time; lookups and removals match on
        /// Item1 only, so the time never has to be known.
        /// </summary>
        private readonly HashSet<Tuple<CancellationTokenSource, DateTime>> servicesCancelSources = new HashSet<Tuple<CancellationTokenSource, DateTime>>();

        public static UserSession Instance
        {
            get { return lazyInstance.Value; }
        }

        public IUserConfig UserConfig
        {
            get { return userConfig; }
        }

        public event Action<bool> LoginStateChanged;

        public IFileFilter FileFilter
        {
            get { return fileFilter; }
        }

        public FileBackupset Backupset
        {
            get
            {
                // The field is read once into a local, so a concurrent Logout cannot null it
                // halfway through the getter.
                IInfiniscaleAccount account = accountInfo;
                if (null == account)
                {
                    throw new ApplicationException("Please .Login(...) before consuming Restransfer");
                }

                // A new backup set is built from the repository on every read; records are split
                // into folders and files by IsDirectory.
                var backupset = new FileBackupset();

                BackupsetRepository repository = new BackupsetRepository(account.Login);
                var records = repository.LoadBackupset();
                foreach (FileFolderRecord fileFolderRecord in records)
                {
                    if (fileFolderRecord.IsDirectory)
                    {
                        backupset.AddFolder(fileFolderRecord.FullPath);
                    }
                    else
                    {
                        backupset.AddFile(fileFolderRecord.FullPath);
                    }
                }

                return backupset;
            }
        }

        public IRecoverServer RecoverServer
        {
            get { return recoverServer; }
        }

        public IInfiniscaleServer InfiniscaleServer
        {
            get { return infiniscale; }
        }

        public IBackupServer BackupServer
        {
            get { return backupServer; }
        }

        public Restransfer Restransfer
        {
            get { return restransfer; }
        }

        public bool IsLoggedIn
        {
            get { return isLoggedIn; }
            // Raises LoginStateChanged on every assignment, even when the value is unchanged.
            protected set
            {
                isLoggedIn = value;
                OnLoginStateChanged();
            }
        }

        public void SignUp(string login, string password, Trial trial)
        {
            var creds = new Credentials {Login = login, Password = password};
            log.Info("Going to sign up user=[{0}]", login);
            // Disposal comes after the finally block has removed the source under the lock, so the
            // timer never cancels a disposed source.
            using (var src = new CancellationTokenSource())
            {
                lock (cancelSourceSync)
                {
                    servicesCancelSources.Add(Tuple.Create(src, DateTime.Now));
                }

                try
                {
                    webAccess.SignUp(creds, trial, src.Token);
                }
                catch (Exception)
                {
                    // A cancellation is reported as a lost network first, then as a timeout; if
                    // neither still holds, or nothing was cancelled, the original exception is
                    // rethrown.
                    if (src.IsCancellationRequested)
                    {
                        if (NetworkNotAvailable)
                        {
                            throw new NetworkLostException();
                        }
                        else if (HasTimedOutForSource(src))
                        {
                            throw new OperationTimeoutException(
                                Resources.Signup_has_not_completed_Please_try_again_later_or_contact_support);
                        }
                    }
                    throw;
                }
                finally
                {
                    lock (cancelSourceSync)
                    {
                        servicesCancelSources.RemoveWhere(i => i.Item1 == src);
                    }
                }
            }
            log.Info("Sign up ok");
        }

        /// <summary>
        /// Same cancellation pattern as SignUp. The passphrase is stored in the keychain for this
        /// login only after the server call has succeeded.
        /// </summary>
        public void SetUltraSafeMaxSecurity(string login, string password, SecureString passPhrase)
        {
            var creds = new Credentials {Login = login, Password = password};
            log.Info("Going to sign up user=[{0}]", login);
            using (var src = new CancellationTokenSource())
            {
                lock (cancelSourceSync)
                {
                    servicesCancelSources.Add(Tuple.Create(src, DateTime.Now));
                }

                try
                {
                    webAccess.SetUltraSafeMax(creds, passPhrase, src.Token);
                }
                catch (Exception)
                {
                    if (src.IsCancellationRequested)
                    {
                        if (NetworkNotAvailable)
                        {
                            throw new NetworkLostException();
                        }
                        else if (HasTimedOutForSource(src))
                        {
                            throw new OperationTimeoutException(
                                Resources.UltrasafeMax_security_has_not_set_Please_try_again_later_or_contact_support);
                        }
                    }
                    throw;
                }
                finally
                {
                    lock (cancelSourceSync)
                    {
                        servicesCancelSources.RemoveWhere(i => i.Item1 == src);
                    }
                }
            }
            log.Info("Sign up ok");
            log.Info("Store passPhrase");
            var keychain = new UltraSafeMAXKeychain(login);
            keychain.SetPassphrase(passPhrase);
            log.Info("Stored");
        }

        public void Login(string login, string password, string pin = null)
        {
            var creds = new Credentials {Login = login, Password = password};
            log.Info("Log in with user=[{0}]", login);
            
            // Throws before any state changes if the account lookup fails, is cancelled or gets
            // bad XML.
            IInfiniscaleAccount account = GetAccountInfo(creds, pin);
            // The barriers around the assignment make the new account visible to other threads
            // such as the timer; the account is published before the status check, so a rejected
            // status still leaves accountInfo set.
            Thread.MemoryBarrier();
            accountInfo = account;
            Thread.MemoryBarrier();

            if (!account.AccountStatus.IsActive())
            {
                log.Warn(string.Format("Bad account status! ({0}) - [{1}]", creds.Login, account.AccountStatus));
                throw new BadAccountStatusException(account.AccountStatus.ToString());
            }

            // The last login and the user list are saved before the MFA check, so a login that
            // still needs a PIN still records the name.
            ThisApp.Config.LastLogin = login;
            SyncUserNameList(login);

            // A failed MFA state throws here; LoginWindowController catches the PIN states and
            // starts the wizard.
            MfaAuthException.ThrowIfNotSuccess(account.MfaState);

            log.Info("Log in ok");
	        // Per-user folder: a working folder "/w" and login "user1" give "/w/user1".
	        string multiuserWorkingFolder = Path.Combine(ThisApp.AppWorkingFolder, accountInfo.Login);
	        
	        IWebBinding webBinding = ThisApp.BuildWebBinding(accountInfo.BackupServerName, accountInfo.UploadServerName);
	        Logic.CredentialsProvider credentialsProvider = new Logic.CredentialsProvider(this);

	        recoverServer = new RecoverServer(credentialsProvider, webBinding);
	        infiniscale = new InfiniscaleServer(creds, webBinding);
	        backupServer = new BackupServer(credentialsProvider, ThisApp.Config.GetComputerName(), webBinding);
            // Transfers use a secure connection when the upload URL starts with https, in any
            // case.
            restransfer = new Restransfer(creds.Login, webBinding.UploadServerName, webBinding.UploadUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase));
            restransfer.UserAgent = string.Format("Mac/{0}", ThisApp.AppVersion);

            // Points the global database factory at the per-user folder.
            DB.Factory = new VALSAFEN.Integration.SQLite.Mono.MonoDbFactory(multiuserWorkingFolder);
            // The cached password lets RenewAccountInfo sign in again without asking the user.
            cacheKeychain.SetPassword(login, password);
			userConfig = global::DorbeVex.Client.Mac.UserConfig.LoadUserConfig(login, multiuserWorkingFolder);

            userWorkingDirectory = Path.Combine(ThisApp.AppWorkingFolder, accountInfo.Login);

            // Set last, so LoginStateChanged subscribers see every per-user field already filled
            // in.
            IsLoggedIn = true;

            // Fire-and-forget: a failure to send app info is only logged and does not fail the
            // login.
            Task.Factory.StartNew(() => infiniscale.SendAppInfo(ThisApp.Info, AccountInfo, CancellationToken.None))
                .ContinueWith(t => log.Warn(t.Exception, "Couldn't send application info"),
                    TaskContinuationOptions.OnlyOnFaulted);
        }

        public string UserWorkingDirectory
        {
            get { return userWorkingDirectory; }
        }

        public void RenewAccountInfo()
        {
            // Needs an active login; it reuses the cached password and passes no PIN.
            if (!IsLoggedIn)
            {
                throw new ApplicationException(Resources.Renew_allowed_only_if_user_already_logged_on);
            }

            string login = UserSession.Instance.AccountInfo.Login;

            string password;
            password = cacheKeychain.GetPassword(login);

            var creds = new Credentials {Login = login, Password = password};

            // Only the account info is replaced; the status and MFA checks made by Login are not
            // repeated.
            IInfiniscaleAccount account = GetAccountInfo(creds);
            Thread.MemoryBarrier();
            accountInfo = account;
            Thread.MemoryBarrier();
        }

        private IInfiniscaleAccount GetAccountInfo(Credentials credentials, string pin = null)
        {
            IInfiniscaleAccount account;

            using (var src = new CancellationTokenSource())
            {
                lock (cancelSourceSync)
                {
                    servicesCancelSources.Add(Tuple.Create(src, DateTime.Now));
                }

                try
                {
                    account = webAccess.GetAccountInfo(credentials, ThisApp.Info, pin, src.Token);
                }
                catch (XmlException)
                {
                    throw new WebServiceCommunicationError();
                }
                catch (Exception)
                {
                    if (src.IsCancellationRequested)
                    {
                        if (NetworkNotAvailable)
                        {
                            throw new NetworkLostException();
                        }
                        else if (HasTimedOutForSource(src))
                        {
                            throw new OperationTimeoutException(
                                Resources.Login_has_not_completed_Please_try_again_later_or_contact_support);
                        }
                    }
                    throw;
                }
                finally
                {
                    lock (cancelSourceSync)
                    {
                        servicesCancelSources.RemoveWhere(i => i.Item1 == src);
                    }
                }
            }

            return account;
        }

        /// <summary>
        /// Requires accountInfo to be set, or the first line throws NullReferenceException. The
        /// filter, web access and working directory are kept across logins.
        /// </summary>
        public void Logout()
        {
            log.Info("Log out user=[{0}]", accountInfo.Login);
            cacheKeychain.ClearPassword(accountInfo.Login);
            accountInfo = null;
            infiniscale = null;
            backupServer = null;
            restransfer = null;
            DB.Factory = null;
            userConfig = null;
            recoverServer = null;
            IsLoggedIn = false;
        }

        public IInfiniscaleAccount AccountInfo
        {
            get { return accountInfo; }
        }

        /// <summary>
        /// False when no user configuration is loaded.
        /// </summary>
        bool Policies.FileFolderPolicy.IRetentionPolicySession.RemoveDeletedFilesEnabled => userConfig != null && userConfig.FileFolderRemoveDeletedEnabled;

        /// <summary>
        /// Reads userConfig directly, so it throws NullReferenceException when no configuration is
        /// loaded; check RemoveDeletedFilesEnabled first.
        /// </summary>
        int Policies.FileFolderPolicy.IRetentionPolicySession.RemoveDeletedFilesAfterDays => userConfig.RemoveDeletedFilesAfterDays;

        private bool isLoggedIn;
        private IInfiniscaleAccount accountInfo;
        private IFileFilter fileFilter;
        private IUserConfig userConfig;
        private IRecoverServer recoverServer;
        private IInfiniscaleServer infiniscale;
        private IBackupServer backupServer;
        private WebAccess webAccess;
        private Restransfer restransfer;
        private string userWorkingDirectory;

        private readonly SynchronizationContext syncContext;
        private readonly object cancelSourceSync = new object();

        private void OnLoginStateChanged()
        {
            var handler = LoginStateChanged;
            if (handler != null)
            {
                // With no captured context, handlers run synchronously on the calling thread.
                if (syncContext != null)
                {
                    // IsLoggedIn is read when the posted callback runs, not when it is queued.
                    syncContext.Post(o => handler(IsLoggedIn), null);
                }
                else
                {
                    handler(IsLoggedIn);
                }
            }
        }

        private void SyncUserNameList(string userName)
        {
            var users = ThisApp.Config.Users;
            // A login already in the list leaves the configuration untouched; otherwise a new
            // array with the name appended replaces the old one.
            if (users.Contains(userName))
            {
                return;
            }
            var userNames = new List<string>(users);
            userNames.Add(userName);
            ThisApp.Config.Users = userNames.ToArray();
        }

        private Timer checkNetworkConnectionTimer;
        private DateTime lastConnectedTime = DateTime.Now;
        
        private readonly object authTokenSync = new object();
        private readonly CacheKeychain cacheKeychain = new CacheKeychain();
        
        #region Singleton

        /// <summary>
        /// Lazy's default thread-safe mode creates exactly one instance even when several threads
        /// read Instance at once.
        /// </summary>
        private static readonly Lazy<UserSession> lazyInstance = new Lazy<UserSession>(() => new UserSession());

        #endregion
    }
}
