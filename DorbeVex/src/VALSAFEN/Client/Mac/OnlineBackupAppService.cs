/*
 * Lets a launcher process talk to the running app through a named NSConnection service. On first
 * access, the app's SharedService registers itself under ServiceName.Value. The launcher calls
 * OpenChannel to look up that name and then TriggerScheduler to send "schedulerTriggered:" with a
 * user name. The service receives the message and raises it as the SchedulerTriggeredBackup event.
 * Both processes must compute the same service name.
 */
using System;
using System.IO;
using Foundation;
using VALSAFEN.Client.Mac.Native;
using DorbeVex.Client.Mac;

namespace VALSAFEN.Client.Mac {
    internal static class ServiceName {
        /// <summary>
        /// The name combines the working folder with the bundle identifier, so both processes must
        /// resolve these to the same values.
        /// </summary>
        public static readonly string Value = Path.Combine(ThisApp.AppWorkingFolder,  NSBundle.MainBundle.BundleIdentifier);
    }

    public class OnlineBackupAppService : NSObject {
        private static object lockObj = new object();
        private static OnlineBackupAppService sharedInstance;
        private NSConnection connection;

        private OnlineBackupAppService() { }

        #region constructors for objective-c binding
        private OnlineBackupAppService(NSObjectFlag flag) : base(flag) { }

        private OnlineBackupAppService(IntPtr handle) : base(handle) { }

        private OnlineBackupAppService(IntPtr handle, bool alloced) : base(handle, alloced) { }
        #endregion

        public event Action<string> SchedulerTriggeredBackup;

        /// <summary>
        /// This selector string must match the one TriggerScheduler sends.
        /// </summary>
        [Export("schedulerTriggered:")]
        private void SchedulerTriggered(NSString userName) {
            SchedulerTriggered(userName.ToString());
        }

        private void SchedulerTriggered(string userName) {
            // Copying the event to a local keeps a handler that unsubscribes between the check and
            // the call from causing a null invocation.
            var ev = SchedulerTriggeredBackup;
            if (ev != null) ev(userName);
        }

        public static OnlineBackupAppService SharedService
        {
            get
            {
                // The lock ensures concurrent first callers create and register only one instance.
                lock (lockObj)
                {
                    if (sharedInstance == null)
                    {
                        sharedInstance = new OnlineBackupAppService();
                        sharedInstance.Open(ServiceName.Value);
                    }
                }
                return sharedInstance;
            }
        }

        private void Open(string serviceName) {
            connection = NSConnection.CreateService(serviceName, this);
            GC.KeepAlive(connection);
        }
    }

    /// <summary>
    /// This client class is used by the headless launcher to communicate to
    /// the running app instance.
    /// </summary>
    public class OnlineBackupAppClient {
        NSObject proxy;

        private OnlineBackupAppClient(NSObject proxy) {
            this.proxy = proxy;
        }

        /// <summary>
        /// Will look for a connection to the serverApp. If found opens a NSConnection otherwise
        /// returns null
        /// </summary>
        public static OnlineBackupAppClient OpenChannel() {
            // A null result means no process has registered this name.
            var connection = NSConnection.LookupService(ServiceName.Value, null);

            if (connection == null)
                return null;

            var serverProxy = connection.GetRootProxy<NSObject>();
            return new OnlineBackupAppClient(serverProxy);
        }

        public void TriggerScheduler(string userName) {
            NSString u = new NSString(userName);
            // The message goes straight through objc_msgSend on the proxy's handle with the
            // NSString handle as its argument. The proxy forwards it to the service's exported
            // method.
            NativeHelper.void_objc_msgSend_IntPtr(RunTimeHelper.GetObjectHandle(proxy), RunTimeHelper.GetSelectorHandle("schedulerTriggered:"), RunTimeHelper.GetObjectHandle(u));
        }
    }
}
