/*
 * Hosts the app's main window and switches its content between a file-selection view and a
 * recovery view. The window localizes its toolbar when created. When the window loads, the
 * controller builds the passphrase prompt, the keychain for the current login and both view
 * controllers, which share those helpers, then shows the file-selection view. After login,
 * accounts using UltraSafeMAX security are asked for a passphrase if the keychain holds none, and
 * the result is stored there.
 */
using System;
using System.Threading.Tasks;
using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac {
	[Register ("MainWindow")]
	public class MainWindow : NSWindow {
		public MainWindow (IntPtr handle): base (handle) {
			Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public MainWindow (NSCoder coder): base (coder) {
			Initialize ();
		}
		
		void Initialize (){
			// Runs from both constructors, so the toolbar is localized however the window is
			// created.
			DorbeVex.Client.Mac.Misc.I18N.LocalizeNSToolbar(Toolbar);
		}
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
	[Register ("MainWindowController")]
	public class MainWindowController : DorbeVex.Client.Mac.Misc.NSLocalizableWindowController {
		/// <summary>
		/// The one view now placed in the window's content view; only SetWorkingView changes it, so
		/// the old view can be removed before the next is added.
		/// </summary>
		private NSView workingView;
		
		#region Tabs
		const int FileSelectionTabIndex = 0;
		const int RecoveryTabIndex = 1;
		#endregion
		
		#region ViewControllers
		DorbeVex.Client.Mac.FileSelectionViewController fileSelectionViewController;
		DorbeVex.ValleLin.Mac.RecoveryViewController recoveryViewController;
		VALSAFEN.Client.Mac.UI.UltraSafeMAX.UltraSafeMaxWindowController ultraMaxController;
		VALSAFEN.Client.Mac.UI.UltraSafeMAX.IUltraSafeMAXKeychain umaxKeychain; 
		IUltraSafeMAXUserInteraction umaxInteraction; 
		#endregion
		
		
		public MainWindowController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public MainWindowController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		public MainWindowController () : base ("MainWindow")
		{
			Initialize ();
		}
		
		void Initialize ()
		{
		}
		
		/// <summary>
		/// Each controller is disposed and its field set to null, so a second Dispose call skips
		/// it.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// Dispose to free resources. All disposable fields should be disposed here.
			if (fileSelectionViewController != null)
			{
				fileSelectionViewController.Dispose();
				fileSelectionViewController = null;
			}
			
			if (recoveryViewController != null)
			{
				recoveryViewController.Dispose();
				recoveryViewController = null;
			} 
			
			if (ultraMaxController != null) 
			{ 
				ultraMaxController.Dispose (); 
				ultraMaxController = null; 
			} 
			
			base.Dispose (disposing);
		}
		
		public new MainWindow Window {
			// The cast throws InvalidCastException if the loaded window is not a MainWindow; a
			// null base window passes through as null.
			get { return (MainWindow)base.Window; }
		}
		
		public override void WindowDidLoad ()
		{
			Window.SetExcludedFromWindowsMenu(true);
			umaxInteraction = new UltraSafeMaxUserInteraction(this);
			
			// All three UltraSafeMAX helpers must exist before the view controllers below are
			// built, since those receive the keychain and interaction objects.
			ultraMaxController = new VALSAFEN.Client.Mac.UI.UltraSafeMAX.UltraSafeMaxWindowController(DorbeVex.Client.Mac.UserSession.Instance.InfiniscaleServer);
			// Reads UserSession.Instance.AccountInfo.Login, so the session's account must be set
			// before the window loads or this throws.
			umaxKeychain = new VALSAFEN.Client.Mac.UI.UltraSafeMAX.UltraSafeMAXKeychain(DorbeVex.Client.Mac.UserSession.Instance.AccountInfo.Login);
			
			fileSelectionViewController = new DorbeVex.Client.Mac.FileSelectionViewController(umaxKeychain, umaxInteraction);
			recoveryViewController = new DorbeVex.ValleLin.Mac.RecoveryViewController(umaxInteraction);
			
			// Highlights the toolbar item that matches the file-selection view shown below.
			Window.Toolbar.SelectedItemIdentifier = "BackupTab";
			
			// With login "ann" and computer name "studio", {0} and {1} become those two values;
			// the string then goes through RebrandingUtility before it is set as the title.
			string title = String.Format("<AppName> - {0} - {1}", DorbeVex.Client.Mac.UserSession.Instance.AccountInfo.Login, DorbeVex.Client.Mac.ThisApp.Config.GetComputerName());
			Window.Title = VALSAFEN.Client.Mac.UI.Utilities.RebrandingUtility.ResolveAppNameInString(title);
			
			// Calls the toolbar action directly, with this controller as sender, to show the first
			// view.
			SelectFileFolderAction(this);
		}
		
		/// <summary>
		/// The keychain check and the save run on the thread pool so the UI thread is not blocked;
		/// the prompt between them is awaited where the method started.
		/// </summary>
		public async void OnAccountLoggedIn()
		{
			if (VALSAFEN.Client.Core.Domain.SecurityType.UltraSafeMAX == DorbeVex.Client.Mac.UserSession.Instance.AccountInfo.SecurityType)
			{
				bool containsPassphrase = await Task.Run<bool>(() =>
				{
					return umaxKeychain.ContainsPassphrase();
				});
				
				if (!containsPassphrase)
				{
					var passphrase = await umaxInteraction.AskForPassPhraseAndValidate();
					// A null result stores nothing, and the method ends without prompting again.
					if (passphrase != null)
					{
						await Task.Run(() =>
						{
							umaxKeychain.SetPassphrase(passphrase);
						});
					}
				}
			}
		}
		
		public void RunBackup()
		{
			// fileSelectionViewController is only created in WindowDidLoad, so calling this
			// earlier throws NullReferenceException.
			fileSelectionViewController.RunBackup();
		}
		
		private void SetWorkingView(NSView view)
		{
			// Passing the view already shown changes nothing; passing null removes the current
			// view and leaves the content empty.
			if (workingView == view)
			{
				return;
			}
			
			if (workingView != null)
			{ 
				workingView.RemoveFromSuperview(); 
			} 
			
			workingView = view;
			
			if (workingView != null)
			{
				// The view is sized to the content bounds and made width- and height-sizable so it
				// follows window resizes.
				workingView.Frame = Window.ContentView.Bounds; 
				workingView.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable; 
				Window.ContentView.AddSubview(workingView); 
			}
		}
		
		#region Actions
		[Action("RecoveryAction:")]
		void RecoveryAction(NSObject sender) 
		{
			SetWorkingView(recoveryViewController.View);
		} 
		
		[Action("SelectFileFolderAction:")]
		void SelectFileFolderAction(NSObject sender) 
		{ 
			SetWorkingView(fileSelectionViewController.View);
		}
		#endregion
		
		void ReleaseDesignerOutlets ()
		{
		}
		
		/// <summary>
		/// Lets the view controllers ask for a passphrase without holding the window controller, by
		/// routing the request back to it.
		/// </summary>
		private class UltraSafeMaxUserInteraction : IUltraSafeMAXUserInteraction
		{
			private readonly MainWindowController mainWindowController;
			
			public UltraSafeMaxUserInteraction(MainWindowController mainWindowController)
			{
				this.mainWindowController = mainWindowController;
			}
			
			public Task<System.Security.SecureString> AskForPassPhraseAndValidate()
			{
				// ultraMaxController is read when the prompt is shown, not when this object is
				// built, so it must run after WindowDidLoad.
				return mainWindowController.ultraMaxController.ShowWindowAsSheet(mainWindowController.Window);
			}
		}
	}
}
