/*
 * Holds app-wide startup state and settings in static fields. Bootstrap must run first. It loads
 * the config from the working folder, installs crash logging, configures the logger, and sets the
 * keychain prefix to the bundle name. It then parses the arguments and can swap in a
 * localization-checking resource manager. BuildWebBinding later chooses service endpoints from an
 * environment argument and per-server overrides, and the properties derive the name, version and
 * folders from the main bundle and the user's Application Support directory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using Operations.Logger;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Mac;
using VALSAFEN.Integration.Log4net;
using VALSAFEN.SoapReferences;

namespace DorbeVex.Client.Mac
{
    public static class ThisApp
    {
        #region static fields

        /// <summary>
        /// This logger is used only until Bootstrap replaces it with one named after the type, once
        /// logging is configured.
        /// </summary>
        static ILog log = System.Context.I.LogManager.GetLog ("ValleLin");
        /// <summary>
        /// These defaults let the properties work before Bootstrap, which replaces arguments and
        /// appConfig.
        /// </summary>
        static AppArguments arguments = new AppArguments ();
        static ThisAppConfig config = new ThisAppConfig ();
        static ThisAppInfo appInfo = new ThisAppInfo ();
        static Logic.AppConfig appConfig = new Logic.AppConfig ();

        #endregion

        #region static properties

        public static ThisAppConfig Config => config;

        public static IAppInfo Info => appInfo;

        #endregion

        #region static methods

        public static void Bootstrap (string[] args)
        {
            Exception configLoadingError;
            // Load errors are not thrown. They are kept until the logger exists and then logged
            // below.
            appConfig = Logic.AppConfig.LoadConfig (AppWorkingFolder, out configLoadingError);

            SetupUnhandledExceptionHandlers ();

            // The logger factory reads debug mode from appConfig, so the config must be loaded
            // first.
            SetupLogger ();

            log = System.Context.I.LogManager.GetLog (typeof (ThisApp));
            log.Info ("       *********    APPLICATION START    *********{0}", Environment.NewLine);

            if (configLoadingError != null)
                log.Error (configLoadingError, "app.confog loading");

            // From here on, keychain items are named "<AppName> (<user>)". The setter throws if
            // the bundle name is empty or missing.
            Keychain.NamePrefix = AppName;

            // If parsing fails, the default arguments instance stays in place and the failure is
            // logged with usage text.
            SetupArguments (args);

            if (config.ShowLocalizedString || arguments.ShowLocalizedString) {
                // Reflection replaces the generated Resources class's private cached
                // ResourceManager, so later string lookups go through the checking manager. If the
                // field is not found, nothing changes.
                var field = typeof (VALSAFEN.Client.Mac.Properties.Resources).GetField ("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
                if (field != null)
                    field.SetValue (null, new global::Misc.ResourceManagerForCheckingLocalization ("VALSAFEN.Client.Mac.Properties.Resources", typeof (VALSAFEN.Client.Mac.Properties.Resources).Assembly));
            }

            // This is copied after parsing, so a failed parse leaves the default value.
            config.RandomizeDeviceId = arguments.RandomizeDeviceId;
        }

        public static IWebBinding BuildWebBinding (string backupServer = null, string uploadServer = null)
        {
            var infiniscale = "https://secure.storage-service.example";
            var centralManagementServer = "http://cm.storage-service.example";
            var emailServer = "https://emailrelay.storage-service.example";

            // An environment name is upper-cased and placed in every host name; for example, "qa"
            // becomes "QA". Without one, the live hosts are used.
            if (!string.IsNullOrEmpty (arguments.Environment)) {
                // qa, stage or dev is possible...
                var env = arguments.Environment.ToUpper ();

                infiniscale = string.Format ("https://secure-{0}.storage-service.example", env);
                centralManagementServer = string.Format ("http://cm-{0}.storage-service.example", env);
                emailServer = string.Format ("http://emailrelay-{0}.storage-service.example", env);

                log.Info ("Will use {0} environment.", env);
            } else {
                log.Info ("Will use LIVE environment.");
            }

            // Explicit server arguments override both the defaults and the environment hosts. The
            // backup and upload arguments also override the values the caller passed in.
            if (arguments.InfiniscaleServer != null) {
                infiniscale = arguments.InfiniscaleServer;
                log.Info ("Will use infiniscale from app args=[{0}]", infiniscale);
            }

            if (arguments.BackupServer != null) {
                backupServer = arguments.BackupServer;
                log.Info ("Will use backup server from app args=[{0}]", backupServer);
            }
            if (arguments.UploadServer != null) {
                uploadServer = arguments.UploadServer;
                log.Info ("Will use upload server from app args=[{0}]", uploadServer);
            }
            if (arguments.CentralMngmtServer != null) {
                centralManagementServer = arguments.CentralMngmtServer;
                log.Info ("Will use central mngmt server from app args=[{0}]", centralManagementServer);
            }
            if (arguments.EmailServer != null) {
                emailServer = arguments.EmailServer;
                log.Info ("Will use email server from app args=[{0}]", emailServer);
            }

            // The backup and upload servers can still be null here when neither the caller nor the
            // arguments supplied them.
            return new SoapWebBinding (infiniscale, backupServer, uploadServer, centralManagementServer, emailServer, arguments.SSL);
        }

        static void SetupUnhandledExceptionHandlers ()
        {
            // This handler only logs. It fetches the log at event time, so it uses whatever logger
            // is configured by then.
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => {
                var exception = args.ExceptionObject as Exception;
                if (null != exception)
                    System.Context.I.LogManager.GetLog (typeof (ThisApp)).Fatal (exception, "AppDomain exception occured");
            };

            TaskScheduler.UnobservedTaskException += (sender, args) => {
                System.Context.I.LogManager.GetLog (typeof (ThisApp)).Fatal (args.Exception, "Unobserved Task exception occured");
                // After logging, the exception is marked as observed.
                args.SetObserved ();
            };
        }

        static void SetupLogger ()
        {
            // Any failure is swallowed so the app still starts without logging.
            try {
                Log4netFactory loggerFactory = new Log4netFactory (appConfig.IsDebugMode, AppWorkingFolder);
                loggerFactory ["ApplicationName"] = AppName;
                loggerFactory ["UserLibraryFolder"] = UserLibraryFolder;
                System.Context.I.LogManager.Setup (loggerFactory);

                //
                // Attach context to NDC (Nested Diagnostics Context) to have the application name as first item for every
                // log entry
                //
                System.Context.I.LogManager.NDC.Attach (() => string.Format ("Application Version=[{0}]", AppVersion));
            } catch (Exception) { // DO NOT CRASH!
            }
        }

        static void SetupArguments (string[] args)
        {
            try {
                log.Debug ("Parsing arguments");
                arguments = AppArguments.Parse (args);

                if (arguments.Scheduled)
                    log.Info ("SCHEDULED");
            } catch (Exception x) {
                StringBuilder builder = new StringBuilder ();
                using (StringWriter writer = new StringWriter (builder)) {
                    AppArguments.PrintUsage (AppName, writer, int.MaxValue);
                }

                log.Error ("Failed to parse application arguments - {0}{1}{2}", x.Message, Environment.NewLine, builder);
            }
        }

        #endregion

        #region static properties

        public static bool HasVisibleWindows {
            get {
                // Returns true as soon as any application window is visible;
                // IsScheduledAndNoVisibleWindows relies on it.
                foreach (var window in NSApplication.SharedApplication.Windows) {
                    if (window.IsVisible)
                        return true;
                }

                return false;
            }
        }

        public static bool IsScheduledAndNoVisibleWindows => arguments.Scheduled && !HasVisibleWindows;

        public static bool IsScheduled => arguments.Scheduled;

        public static AppArguments Arguments => arguments;

        public static string AppName => (NSString)NSBundle.MainBundle.InfoDictionary.ObjectForKey ((NSString)"CFBundleName");

        static string appVersion;
        public static string AppVersion {
            get {
                // The version is computed once and cached, in a form like "1.2 (345)". The
                // autorelease pool drains the temporary Objective-C objects.
                if (string.IsNullOrEmpty (appVersion)) {
                    using (new NSAutoreleasePool ()) {
                        var shortVersion = (NSString)NSBundle.MainBundle.InfoDictionary.ObjectForKey ((NSString)"CFBundleShortVersionString");
                        var bundleVersion = (NSString)NSBundle.MainBundle.InfoDictionary.ObjectForKey ((NSString)"CFBundleVersion");
                        appVersion = string.Format ("{0} ({1})", shortVersion, bundleVersion);
                    }
                }

                return appVersion;
            }
        }

        public static string UserLibraryFolder {
            get {
                // ~/Library/Application Support/
                var directories = Foundation.NSSearchPath.GetDirectories (Foundation.NSSearchPathDirectory.ApplicationSupportDirectory, Foundation.NSSearchPathDomain.User, true);
                // Returns the first user Application Support path, or null when none is returned.
                return directories.Length > 0 ? directories [0] : null;
            }
        }

        /// <summary>
        /// Config and logs live here, in an application-named folder under the user Application
        /// Support directory.
        /// </summary>
        public static string AppWorkingFolder => Path.Combine (UserLibraryFolder, AppName);

        #endregion
    }
}
