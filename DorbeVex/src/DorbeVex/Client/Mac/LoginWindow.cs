/*
 * Runs the login window. On load it applies branding, turns part of a label into a sign-up link,
 * fills the login combo with known users, preselects the last login and shows the stored
 * auto-login setting. Submitting checks that both fields are non-blank, disables the form and runs
 * the session login on a background task. The continuation runs back on the UI context: it
 * re-enables the form and clears the password, then raises PinIsNeeded for the two PIN states or
 * logs the errors and shows a readable message. Closing the window quits the app, and link clicks
 * go out through LoginWindowLinkClicked.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using AppKit;
using CoreGraphics;
using Foundation;
using DorbeVex.Client.Mac.MfaWizard;
using ObjCRuntime;
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.Client.Mac.UI.Utilities;

namespace DorbeVex.Client.Mac
{
	#region LoginWindow
	/// <summary>
	/// Window class registered under its Objective-C name; both constructors serve native creation
	/// paths, from a handle or from nib decoding.
	/// </summary>
	[Register ("LoginWindow")]
	public class LoginWindow : NSWindow
	{
		public LoginWindow (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
	
		[Export ("initWithCoder:")]
		public LoginWindow (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
	
		void Initialize ()
		{
		}
	
		private void ReleaseDesignerOutlets ()
		{
		}
	}
	#endregion
	
	#region LoginWindowController
	
	[Register ("LoginWindowController")]
	public class LoginWindowController : Misc.NSLocalizableWindowController
	{
		public LoginWindowController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public LoginWindowController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		/// <summary>
		/// Loads the nib named LoginWindow through the base controller; the other two constructors
		/// cover native creation.
		/// </summary>
		public LoginWindowController() : base("LoginWindow")
		{
			Initialize();
		}
		
		void Initialize ()
		{
		}
		
		/// <summary>
		/// Casts the base window, so the nib's window must be a LoginWindow or this getter throws
		/// InvalidCastException.
		/// </summary>
		public new LoginWindow Window 
		{
			get { return (LoginWindow)base.Window; }
		}
		
		/// <summary>
		/// Closing the login window terminates the whole application, not just this window.
		/// </summary>
		[Export ("windowShouldClose:")]	
		public bool WindowShouldClose(NSObject obj)
		{
			NSApplication.SharedApplication.Terminate(this);
			return true;
		}
		
		#region Login Window Link Handlers
		
		public event Action<LoginWindowLinkType> LoginWindowLinkClicked;

		public event EventHandler<LaunchMfaWizardEventArgs> PinIsNeeded;

		/// <summary>
		/// Captured when the controller is built, so it must be built on a thread that has a
		/// context; OnLoginWindowLinkClicked posts to it with no null check.
		/// </summary>
		private readonly SynchronizationContext syncContext = SynchronizationContext.Current;
		
		private void OnLoginWindowLinkClicked(LoginWindowLinkType linkType)
		{
			// Copied to a local so an unsubscribe between the null check and the call cannot leave
			// a null delegate.
			var handler = LoginWindowLinkClicked;
			if (handler != null)
			{
				// Post queues the call, so subscribers run after the click handler has returned.
				syncContext.Post (o => handler (linkType), null);
			}
		}
		
		#endregion

		#region NSComboBoxDelegate Notifications
        [Export ("comboBoxSelectionDidChange:")]
        void LoginComboBoxDidChangeSelection(NSNotification notification)
        {
        }
		#endregion

    	/// <summary>
    	/// Link target for the sign-up text; OnUrlClicked recognizes a click by exact comparison
    	/// with this value.
    	/// </summary>
    	private const string createAnAccountUri = "createanaccount.online.backup";

        /// <summary>
        /// Returns true only for the sign-up target; any other URL returns false and is left
        /// unhandled here.
        /// </summary>
        private bool OnUrlClicked(object sender, UrlClickedEventArgs e)
		{
			if (e.Url.AbsoluteString == createAnAccountUri)
			{
				OnLoginWindowLinkClicked(LoginWindowLinkType.SignupLink);
				return true;
			}

			return false;
		}

		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();

			SetBranding();

			string createAnAccountHrefKeyString = Resources.LoginWindowController_WindowDidLoad_Sign_up;
			// The link range is found by ordinal search for the key inside the formatted sentence:
			// for "Don't have an account? Sign up" with key "Sign up", the link covers 7
			// characters starting at index 23.
			var createAnAccountString = (Resources.LoginWindowController_WindowDidLoad_Don_t_have_an_account_Sign_up).F(createAnAccountHrefKeyString);
			CreateAnAccountLabel.StringValue = createAnAccountString;
			CreateAnAccountLabel.Linkify(
				createAnAccountString.IndexOf(createAnAccountHrefKeyString, StringComparison.Ordinal),
				createAnAccountHrefKeyString.Length,
				createAnAccountUri);
			// Clicks on the linked range arrive in OnUrlClicked.
			CreateAnAccountLabel.UrlClickedHandler += OnUrlClicked;

			ForgotPasswordLabel.Linkify(Resources.LoginWindowController_WindowDidLoad_Forgot_your_password,
				ThisApp.Config.GetForgetPassUrl());

			// The users are listed first, so the last login is selected among them.
			LoginNameCombo.Add(ArrayConvertor.AsNSObjectsArray(ThisApp.Config.Users));
			// A blank saved login leaves the combo as it is.
			var lastLogin = ThisApp.Config.LastLogin;
			if (!string.IsNullOrWhiteSpace(lastLogin))
			{
				SetLogin(lastLogin);
			}

			// Shows the stored setting; AutoLoginChanged writes changes back.
			AutoLogonBtn.State = ThisApp.Config.AutoLogin ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		/// <summary>
		/// Selects the matching list entry when there is one, then always writes the name as the
		/// combo's value, so a name not in the list still appears.
		/// </summary>
		private void SetLogin(string loginName)
		{
			var matchingLogin = LoginNameCombo.Values.Where(l => l.ToString() == loginName).FirstOrDefault();
			if (matchingLogin != null)
				LoginNameCombo.SelectText(matchingLogin);
			
			SetValueHelper.SetStringValue(LoginNameCombo, loginName);
		}

		/// <summary>
		/// Fills the fields and runs the same path as the submit button, so the blank check and the
		/// background login apply here too.
		/// </summary>
		public void Login(string usr, string pwd)
		{
			SetLogin(usr);
			PasswordTextField.StringValue = pwd;
			SubmitAction(this);
		}

		/// <summary>
		/// Shows the alert as a sheet on the login window and disposes it once RunSheetModal
		/// returns.
		/// </summary>
		private void ShowInfoMessage(string message)
		{
			using (var alert = new NSAlert())
			{
				alert.AlertStyle = NSAlertStyle.Informational;
				alert.MessageText = message;
				alert.RunSheetModal(Window);
			}

		}

        private void SetBranding()
        {
			// Replaces the app name placeholder in the nib's title.
			Window.Title = RebrandingUtility.ResolveAppNameInString(Window.Title);
		    CreateAnAccountLabel.Hidden = !ThisApp.Config.CanCreateTrialAccount;
		}

		/// <summary>
        /// Displays or hide UI elements to convey that a login is underway
        /// </summary>
        private void Progress(bool wait)
        {
            if (wait)
                progress.StartAnimation(this);
            else
                progress.StopAnimation(this);


			LoginNameCombo.Enabled = !wait;
            PasswordTextField.Enabled = !wait;

			btnSubmit.Enabled = !wait;
		    lblUserName.Enabled = !wait;
		    lblUserPass.Enabled = !wait;
		    AutoLogonBtn.Enabled = !wait;
		    // After a wait the create-account link stays hidden if trial accounts are off,
		    // matching SetBranding.
		    CreateAnAccountLabel.Hidden = wait || !ThisApp.Config.CanCreateTrialAccount;
		    ForgotPasswordLabel.Hidden = wait;
        }

		/// <summary>
		/// Outlets are connected from the nib; ReleaseDesignerOutlets disposes them and sets them
		/// to null.
		/// </summary>
		[Outlet]
		private NSButton AutoLogonBtn { get; set; }

		[Outlet]
		private NSButton btnSubmit { get; set; }

		[Outlet]
		private NSClickableURLTextField CreateAnAccountLabel { get; set; }

		[Outlet]
		private NSClickableURLTextField ForgotPasswordLabel { get; set; }

		[Outlet]
		private NSTextField lblUserName { get; set; }

		[Outlet]
		private NSTextField lblUserPass { get; set; }

		[Outlet]
		private NSComboBox LoginNameCombo { get; set; }

		[Outlet]
		private NSSecureTextField PasswordTextField { get; set; }

		[Outlet]
		private NSProgressIndicator progress { get; set; }

		[Action ("AutoLoginChanged:")]
	    private void AutoLoginChanged(NSObject sender)
		{
			// Saves the setting as soon as the checkbox changes.
			ThisApp.Config.AutoLogin = AutoLogonBtn.State == NSCellStateValue.On;
		}

		private static Operations.Logger.ILog log = Context.I.LogManager.GetLog<LoginWindowController>();

		[Action ("SubmitAction:")]
        private void SubmitAction(NSObject sender)
		{
            // Both values are read on the UI thread before the task starts, because the worker
            // must not touch controls.
            string userName = LoginNameCombo.StringValue;
            string userPass = PasswordTextField.StringValue;
            
			// Whitespace-only input counts as blank: an alert is shown and no login is tried.
			if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(userPass))
			{
                ShowInfoMessage(Resources.Please_enter_valid_login_credentials);
				return;
			}

           Progress(true);
            // Login runs on a pool thread so the window stays responsive during the network call.
            System.Threading.Tasks.Task.Factory
                .StartNew(() =>
                {
                    Misc.I18N.SetLanguage();
                    UserSession.Instance.Login(userName, userPass);
                })
                .ContinueWith(t =>
                {
					// Runs on the UI thread because the continuation uses the scheduler of the
					// context current in SubmitAction. The form is re-enabled and the password
					// cleared whatever the result; on success nothing else happens here, and
					// UserSession.Login raises LoginStateChanged.
					Progress(false);
                    PasswordTextField.ObjectValue = new NSString(string.Empty);

                    if (t.IsFaulted)
                    {
                        // Flatten unwraps nested AggregateExceptions so an MFA exception is found
                        // even when it is wrapped.
                        AggregateException ex = t.Exception.Flatten();
                        if (ex.InnerExceptions.Any())
                        {
	                        // Only the expired-PIN and TOTP-PIN states start the wizard. Other MFA
	                        // failures go on to the generic error path.
	                        var mfaException = ex.InnerExceptions.OfType<VALSAFEN.Client.Core.Web.Impl.MfaAuthException>()
		                        .FirstOrDefault(it => it.AuthState.In(VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa.MfaAuthStateEnum.MfaPinCodeExpired,
			                        VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa.MfaAuthStateEnum.NeedTotpPin));
	                        if (mfaException != null)
	                        {
		                        var handler = PinIsNeeded;
		                        if (handler != null)
		                        {
									// The event carries the typed password and the MFA state.
									handler(this, new LaunchMfaWizardEventArgs(userPass, mfaException.AuthState));
		                        }
		                        // Returns without logging or an alert, even when no handler is
		                        // attached.
		                        return;
	                        }

                            // Every inner exception is logged, but only the first is shown to the
                            // user.
                            foreach (var exception in ex.InnerExceptions)
                            {
                                log.Error(exception);   
                            }
                            ShowInfoMessage(ExceptionHumanizer.Instance.Humanize(ex.InnerExceptions.First()));

                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

		/// <summary>
		/// Each outlet is disposed and set to null, and the null checks make a second call do
		/// nothing.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (AutoLogonBtn != null)
			{
				AutoLogonBtn.Dispose();
				AutoLogonBtn = null;
			}

			if (btnSubmit != null)
			{
				btnSubmit.Dispose();
				btnSubmit = null;
			}

			if (CreateAnAccountLabel != null)
			{
				CreateAnAccountLabel.Dispose();
				CreateAnAccountLabel = null;
			}

			if (ForgotPasswordLabel != null)
			{
				ForgotPasswordLabel.Dispose();
				ForgotPasswordLabel = null;
			}

			if (lblUserName != null)
			{
				lblUserName.Dispose();
				lblUserName = null;
			}

			if (lblUserPass != null)
			{
				lblUserPass.Dispose();
				lblUserPass = null;
			}

			if (LoginNameCombo != null)
			{
				LoginNameCombo.Dispose();
				LoginNameCombo = null;
			}

			if (PasswordTextField != null)
			{
				PasswordTextField.Dispose();
				PasswordTextField = null;
			}

			if (progress != null)
			{
				progress.Dispose();
				progress = null;
			}
		}
	}
	
    #endregion
    
}
