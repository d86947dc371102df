/*
 * Runs a multi-factor sign-in wizard inside one window by swapping a single child view in and out
 * of the content view. It creates three child view controllers up front, subscribes to their
 * events, and SetWorkingView shows exactly one of their views at a time. ShowNeedPinView opens the
 * send-code screen; when that screen raises PinSended, the code-entry screen is shown with the
 * returned info, and its Back returns to the send screen. ShowNeedTotpPinView opens the Totp
 * screen, whose Back, like Logout on the send screen, only raises CloseMfaWizard for the owner to
 * act on. SetUserPassword must be called before any screen is used, because each child keeps its
 * own copy of the password.
 */
using System;
using Foundation;
using AppKit;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Mac.UI.Utilities;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Contracts.BackupServer;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac.Misc;
using Operations.Logger;
using VALSAFEN.Client.Core.Web.Impl;

namespace DorbeVex.Client.Mac.MfaWizard
{
	using VALSAFEN.Client.Mac.Properties;

	[Register("MfaWindowController")]
	public class MfaWindowController : NSLocalizableWindowController
	{
		/// <summary>
		/// The child view currently placed in the window's content view; null until the first
		/// SetWorkingView call.
		/// </summary>
		NSView _workingView;
		SendSecurityCodeViewController _sendSecurityCodeViewController;
        TotpCodeVerificationViewController _totpCodeVerificationViewController;
		SecurityCodeVerificationViewController _securityCodeVerificationViewController;
        public event EventHandler CloseMfaWizard;

		public MfaWindowController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public MfaWindowController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public MfaWindowController() : base("MfaWindow")
		{
			Initialize();
		}

		/// <summary>
		/// Every constructor calls this, so the child controllers exist and are wired however the
		/// window controller is created; their views are not loaded here.
		/// </summary>
		void Initialize()
		{
			_sendSecurityCodeViewController = new SendSecurityCodeViewController();
			_sendSecurityCodeViewController.LogoutEvent += LogoutEventHandler;
			_sendSecurityCodeViewController.PinSended += OnPinSended;

			_securityCodeVerificationViewController = new SecurityCodeVerificationViewController();
			_securityCodeVerificationViewController.BackClicked += SecurityCodeVerificationViewControllerBackClicked;

            _totpCodeVerificationViewController = new TotpCodeVerificationViewController();
            _totpCodeVerificationViewController.BackClicked += TotpCodeVerificationViewController_BackClicked;
        }

		public new MfaWindow Window
		{
			get
			{
				return (MfaWindow)base.Window;
			}
		}

		/// <summary>
		/// Closing this window quits the whole application instead of only dismissing the wizard.
		/// </summary>
		[Export("windowShouldClose:")]
		public bool WindowShouldClose(NSObject obj)
		{
			NSApplication.SharedApplication.Terminate(this);
			return true;
		}

        /// <summary>
        /// Throws ArgumentException on null or empty input, and passes the same password to all
        /// three screens so any of them can authenticate.
        /// </summary>
        public void SetUserPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException(nameof(password));
            }
            _sendSecurityCodeViewController.SetUserPassword(password);
            _securityCodeVerificationViewController.SetUserPassword(password);

			_totpCodeVerificationViewController.SetUserPassword(password);
		}

        public void ShowNeedPinView()
		{
			SetWorkingView(_sendSecurityCodeViewController.View);
		}

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.Title = RebrandingUtility.ResolveAppNameInString(Window.Title);
        }

        /// <summary>
        /// No logout happens here; the owner receives CloseMfaWizard and decides what to do.
        /// </summary>
        void LogoutEventHandler (object sender, EventArgs args)
		{
			CloseMfaWizard?.Invoke(this, EventArgs.Empty);
		}

		void OnPinSended(object sender, PinSendedEventArgs e)
		{
			// Reading View loads the child's view first, so its Message and Pin outlets exist and
			// the view is in the window before the Info setter below fills the message and focuses
			// the field.
			SetWorkingView (_securityCodeVerificationViewController.View);
			_securityCodeVerificationViewController.Info = e.Info;
		}

        public void ShowNeedTotpPinView()
        {
			SetWorkingView(_totpCodeVerificationViewController.View);
        }

        void SecurityCodeVerificationViewControllerBackClicked (object sender, EventArgs e)
		{
			SetWorkingView (_sendSecurityCodeViewController.View);
			// Clearing Info makes the code-entry screen rebuild its message as empty text, so old
			// destination details are not shown on a later visit.
			_securityCodeVerificationViewController.Info = null;
		}

        void TotpCodeVerificationViewController_BackClicked(object sender, EventArgs e)
        {
            // Back on the Totp screen leaves the wizard completely rather than returning to
            // another screen.
            CloseMfaWizard?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passing the view that is already shown does nothing, which avoids removing it and adding
        /// it again; passing null removes the current view and leaves the window empty.
        /// </summary>
        void SetWorkingView(NSView view)
        {
            if (_workingView == view)
            {
                return;
            }
            if (_workingView != null)
            {
                _workingView.RemoveFromSuperview();
            }
            _workingView = view;
            if (_workingView != null)
            {
                // The view fills the content area and resizes with the window in both directions.
                _workingView.Frame = Window.ContentView.Bounds;

                _workingView.AutoresizingMask = (NSViewResizingMask.WidthSizable |
                                                   NSViewResizingMask.HeightSizable);
                Window.ContentView.AddSubview(_workingView);
            }
        }
        /// <summary>
        /// Handlers are detached before each child is disposed so the children hold no references
        /// back to this controller; setting the fields to null makes a second Dispose skip them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (_sendSecurityCodeViewController != null)
			{
				_sendSecurityCodeViewController.LogoutEvent -= LogoutEventHandler;
				_sendSecurityCodeViewController.PinSended -= OnPinSended;
				_sendSecurityCodeViewController.Dispose();
				_sendSecurityCodeViewController = null;
			}
			if (_securityCodeVerificationViewController != null)
			{
				_securityCodeVerificationViewController.BackClicked -= SecurityCodeVerificationViewControllerBackClicked;
				_securityCodeVerificationViewController.Dispose ();
				_securityCodeVerificationViewController = null;
			}
			if (_totpCodeVerificationViewController != null)
			{
				_totpCodeVerificationViewController.BackClicked -= TotpCodeVerificationViewController_BackClicked;
				_totpCodeVerificationViewController.Dispose ();
				_totpCodeVerificationViewController = null;
			}

			base.Dispose (disposing);
		}
    }
}
