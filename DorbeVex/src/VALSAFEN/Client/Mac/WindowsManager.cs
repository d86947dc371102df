/*
 * Manages the Mac app's login, sign-up and multi-factor windows and moves the user between them,
 * keeping at most one controller of each kind alive. Each controller is created on first use and
 * wired to this class's handlers. On close it is unhooked, disposed and set to null, so the next
 * show builds a new one. From login, the user goes to sign-up through a link or to the MFA wizard
 * when a PIN is needed, and finishing sign-up or closing the wizard brings login back.
 * TryAutoLogin logs in with the Keychain password when auto-login is on or the run is scheduled.
 */
using System;

using Foundation;

using DorbeVex.Client.Mac;
using VALSAFEN.Contracts.Infiniscale.DataContracts;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;

namespace VALSAFEN.Client.Mac
{
	public class WindowsManager
	{
		/// <summary>
		/// Each controller field is null while its window is closed.
		/// </summary>
		LoginWindowController _loginWindowController;
		DorbeVex.Client.Mac.SignUpWindowController _signupWindowController;
		DorbeVex.Client.Mac.MfaWizard.MfaWindowController _mfaWindowController;
		NSObject _appDelegate;

		public WindowsManager (NSObject appDelegate) 
		{
			_appDelegate = appDelegate;
		}

		public void CreateOrShowLoginWindow(bool wasLogout)
		{
			if(_loginWindowController == null)
			{
				_loginWindowController = new LoginWindowController();
				_loginWindowController.LoginWindowLinkClicked += OnLoginWindowLinkClicked;
				_loginWindowController.PinIsNeeded += LaunchMfaWizard; 
			}

			// The window is centred on every call, including when an existing controller is
			// reused.
			_loginWindowController.Window.Center();

			// After a logout the window always comes to the front, skipping the scheduled-run
			// check below.
			if(wasLogout)
			{
				_loginWindowController.Window.MakeKeyAndOrderFront(_appDelegate);
				return;
			}
			if (ThisApp.IsScheduledAndNoVisibleWindows)
			{
				//Backup is in process - do not bring login window to front.
				_loginWindowController.Window.OrderOut(_appDelegate);
			}
			else
			{
				_loginWindowController.Window.MakeKeyAndOrderFront(_appDelegate);
			}
		}

		public bool TryAutoLogin()
		{
			// Guarantees the login controller exists before Login is called below.
			CreateOrShowLoginWindow (false);

			string username = ThisApp.Arguments.UserName ?? ThisApp.Config.LastLogin; // a scheduled run logs in its own user
			string password = null;

			if (!string.IsNullOrWhiteSpace(username))
			{
				password = Keychain.GetPassword (username);
			}
			if (!string.IsNullOrWhiteSpace(password)) 
			{
				// A scheduled run logs in even when AutoLogin is off.
				if(ThisApp.Config.AutoLogin || ThisApp.IsScheduled)
				{
					_loginWindowController.Login (username, password);
					return true;
				}
			}

			// Reached when there is no user name, no stored password, or neither AutoLogin nor a
			// scheduled run.
			return false;
		}

		public void ActivateLoginWindow()
		{
			if (_loginWindowController != null)
			{
				_loginWindowController.Window.MakeKeyAndOrderFront (_appDelegate);
			}
		}

		public void CloseLoginWindow()
		{
			if (_loginWindowController != null)
			{
				_loginWindowController.Window.Close ();

				_loginWindowController.LoginWindowLinkClicked -= OnLoginWindowLinkClicked;
				_loginWindowController.PinIsNeeded -= LaunchMfaWizard; 

				_loginWindowController.Dispose ();
				_loginWindowController = null;
			}
		}

		void OnLoginWindowLinkClicked (LoginWindowLinkType linkType)
		{
			// Only the sign-up link is handled; other link types are ignored.
			switch (linkType)
			{
			case LoginWindowLinkType.SignupLink:
				CloseLoginWindow ();
				ShowSignUpWindow ();
				break;
			}
		}

		private void LaunchMfaWizard(object sender, DorbeVex.Client.Mac.MfaWizard.LaunchMfaWizardEventArgs e)
		{
			if (_mfaWindowController == null)
			{
				_mfaWindowController = new DorbeVex.Client.Mac.MfaWizard.MfaWindowController();
				_mfaWindowController.CloseMfaWizard += OnMfaWizardClosed;
			}

			// The wizard is shown before its view is chosen; any state other than the two below
			// leaves the current view.
			_mfaWindowController.SetUserPassword(e.Password); 
			_mfaWindowController.Window.Center ();

			_mfaWindowController.Window.MakeKeyAndOrderFront (_appDelegate);

			switch (e.MfaAuthState)
			{
				case MfaAuthStateEnum.AuthenticationRequired:
					_mfaWindowController.ShowNeedPinView();
					break;
				case MfaAuthStateEnum.NeedTotpPin:
					_mfaWindowController.ShowNeedTotpPinView();
					break;
			}

			// The login window is closed after the wizard opens; OnMfaWizardClosed later recreates
			// it.
			CloseLoginWindow();
		}

		public void CloseMfaWizard()
		{
			if (_mfaWindowController != null)
			{
				_mfaWindowController.CloseMfaWizard -= OnMfaWizardClosed;

				_mfaWindowController.Window.Close ();
				_mfaWindowController.Dispose ();
				_mfaWindowController = null;
			}
		}

		void ShowSignUpWindow()
		{
			if (_signupWindowController == null)
			{
				_signupWindowController = new DorbeVex.Client.Mac.SignUpWindowController();
				_signupWindowController.SignupStateChanged += OnSignupStateChanged;
			}
				
			_signupWindowController.Window.Center ();
			_signupWindowController.Window.MakeKeyAndOrderFront (_appDelegate);
		}

		void CloseSignupWindow()
		{
			if (_signupWindowController != null)
			{
				_signupWindowController.SignupStateChanged -= OnSignupStateChanged;

				_signupWindowController.Window.Close ();
				_signupWindowController.Dispose ();
				_signupWindowController = null;
			}
		}

		void OnSignupStateChanged (string usr, string pwd)
		{
			CloseSignupWindow ();
			CreateOrShowLoginWindow (false);

			// Logs in right away only when sign-up returned both a user name and a password;
			// otherwise the login window is just shown.
			if (!string.IsNullOrEmpty (usr) && !string.IsNullOrEmpty (pwd)) 
			{
				_loginWindowController.Login (usr, pwd);
			}
		}

		void OnMfaWizardClosed(object sender, EventArgs e)
		{
			// The login window is created before the wizard closes, so there is no moment with
			// neither window.
			CreateOrShowLoginWindow(false);
			CloseMfaWizard();
		}
	}
}
