using System;
using AppKit;
using Foundation;
using DorbeVex.Client.Mac;
using DorbeVex.Client.Mac.Misc;
using VALSAFEN.Client.Mac.UI.Progress;
using VALSAFEN.UpgradeMac;

namespace VALSAFEN.Client.Mac
{
	/// <summary>
	/// The application's delegate, made by MainMenu.xib. At launch it logs in with the saved
	/// password when "auto login" allows it, or shows the login window; it follows the session's
	/// login state, asks AppClosing handlers (running backups and recoveries) before a logout or
	/// quit, and keeps the menu items enabled by MainMenuValidator.
	/// </summary>
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		WindowsManager windowsManager;
		MainWindowController mainWindowController;
		readonly MainMenuValidator menuValidator = new MainMenuValidator ();

		/// <summary>
		/// Raised before the program quits or logs out; a handler sets Cancel to keep it going.
		/// </summary>
		public event AppClosingEventHandler AppClosing;

		[Outlet]
		NSMenuItem LanguageMenuItem { get; set; }

		public override void DidFinishLaunching (NSNotification notification)
		{
			// Upgrades the databases of every profile folder before anyone logs in; a failed step
			// is logged and leaves that folder at its version.
			try {
				new Migration (ThisApp.AppWorkingFolder).Run ();
			} catch (Exception e) {
				System.Context.I.LogManager.GetLog<AppDelegate> ().Error (e, "Data upgrade");
			}

			windowsManager = new WindowsManager (this);
			UserSession.Instance.LoginStateChanged += OnLoginStateChanged;

			I18N.LocalizeNSMenu (NSApplication.SharedApplication.MainMenu);
			if (LanguageMenuItem != null)
				I18N.FillLanguages (LanguageMenuItem);

			// Shows the login window, and logs in by itself when a password is kept and "auto
			// login" (or a scheduled run) allows it.
			windowsManager.TryAutoLogin ();
		}

		public override NSApplicationTerminateReply ApplicationShouldTerminate (NSApplication sender)
		{
			return OnAppClosing (CloseType.Exit) ? NSApplicationTerminateReply.Now : NSApplicationTerminateReply.Cancel;
		}

		void OnLoginStateChanged (bool isLoggedIn)
		{
			if (isLoggedIn) {
				windowsManager.CloseLoginWindow ();
				windowsManager.CloseMfaWizard ();
				mainWindowController = new MainWindowController ();
				if (ThisApp.IsScheduledAndNoVisibleWindows)
					mainWindowController.Window.OrderOut (this); // loads the backup tab, not shown
				else
					mainWindowController.ShowWindow (this);
				mainWindowController.OnAccountLoggedIn ();
				// A scheduled start backs up at once with no window; the backup tab quits when the
				// run and its report are done.
				if (ThisApp.IsScheduledAndNoVisibleWindows)
					mainWindowController.RunBackup ();
			} else {
				mainWindowController?.Close ();
				mainWindowController?.Dispose ();
				mainWindowController = null;
				// Rows (and any work still running) belong to the user who left.
				ProgressWindowController.DefaultProgressWindowController.ResetProgressWindow ();
				ProgressWindowController.DefaultProgressWindowController.Close ();
				windowsManager.CreateOrShowLoginWindow (true);
			}
		}

		/// <summary>True when no handler cancelled.</summary>
		bool OnAppClosing (CloseType closeType)
		{
			var args = new AppClosingEventArgs (closeType);
			AppClosing?.Invoke (args);
			return !args.Cancel;
		}

		[Export ("validateMenuItem:")]
		public bool ValidateMenuItem (NSMenuItem item)
		{
			return menuValidator.ValidateMenuItem (item);
		}

		[Action ("loginMenuItemClicked:")]
		void LoginMenuItemClicked (NSObject sender)
		{
			windowsManager.CreateOrShowLoginWindow (false);
		}

		[Action ("logoutMenuItemClicked:")]
		void LogoutMenuItemClicked (NSObject sender)
		{
			if (!UserSession.Instance.IsLoggedIn || !OnAppClosing (CloseType.Logout))
				return;

			// LoginStateChanged then brings the login window back.
			UserSession.Instance.Logout ();
		}

		[Action ("runBackupMenuItemClicked:")]
		void RunBackupMenuItemClicked (NSObject sender)
		{
			mainWindowController?.RunBackup ();
		}

		[Action ("showAboutBox:")]
		void ShowAboutBox (NSObject sender)
		{
			NSApplication.SharedApplication.OrderFrontStandardAboutPanel (sender);
		}
	}
}
