/*
 * Screen where the user types the six-digit code that was sent to them and signs in with it. The
 * owner supplies the password through SetUserPassword and the send result through Info, whose
 * setter rebuilds the explanatory text. LoginAction checks the code format, then calls UserSession
 * login with the stored account login, the password and the code. If the server reports an expired
 * code, a new one is requested and the user is told. Every other failure appears as a modal alert.
 */
using System;
using System.Threading;
using AppKit;
using Foundation;
using Operations.Logger;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.Client.Mac.UI.Utilities;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac.Misc;

namespace DorbeVex.Client.Mac.MfaWizard
{
	[Register ("SecurityCodeVerificationViewController")]
	public partial class SecurityCodeVerificationViewController : NSLocalizableViewController
	{
		static ILog log = Context.I.LogManager.GetLog<SecurityCodeVerificationViewController>();

		RequestPinInfo _info;
		WebAccess _webAccess;

		string _userPassword;

		public event EventHandler BackClicked;

		#region Constructors

		// Called when created from unmanaged code
		public SecurityCodeVerificationViewController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public SecurityCodeVerificationViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		// Call to load from the XIB/NIB file
		public SecurityCodeVerificationViewController () : base ("SecurityCodeVerificationView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{

		}

		public override void LoadView()
		{
			base.LoadView();
			// _webAccess is created only when the view loads, so it stays null until then.
			_webAccess = WebAccess.New(ThisApp.BuildWebBinding());
		}

		#endregion

		#region Properties

		new public SecurityCodeVerificationView View 
		{
			get {
				return (SecurityCodeVerificationView)base.View;
			}
		}

		public void SetUserPassword(string password)
		{
			if (string.IsNullOrEmpty(password))
			{
				throw new ArgumentException(nameof(password));
			}
			_userPassword = password;
		}

		/// <summary>
		/// Setting any value, null included, rebuilds the message at once through the Message
		/// outlet, so the view has to be loaded before this is set.
		/// </summary>
		public RequestPinInfo Info 
		{
			get {
				return _info;
			}
			set {
				_info = value;
				UpdateMessage ();
			}
		}

		#endregion

		partial void Back (NSObject sender)
		{
			// Clearing the field keeps a stale code from showing when the user comes back to this
			// screen.
			Pin.StringValue = string.Empty;
			BackClicked?.Invoke (this, EventArgs.Empty);
		}

		partial void LoginAction (NSObject sender)
		{
			// Input that fails the IsMfaPin check never reaches the server; the user only gets the
			// six-digit hint.
			if (!StringValidationExtensions.IsMfaPin (Pin.StringValue)) {
				ShowInfoMessage (Strings.MfaAuth_PinConsistsOfExactly6Digits);
				return;
			}

			var account = UserSession.Instance.AccountInfo;
			try {
				// After a successful login nothing else happens in this method.
				UserSession.Instance.Login (account.Login, _userPassword, Pin.StringValue);
			} catch (MfaAuthException ex) {
				log.Error (ex);
				// A new code is requested only for PinExpired, and that request sends the login
				// and auth token without the password.
				if (ex.AuthState == MfaAuthStateEnum.PinExpired) {
					using (var cancellation = new CancellationTokenSource ()) {
						try {
							var credentials = new Credentials {
								Login = account.Login,
								AuthToken = account.AuthToken
							};
							_webAccess.RequestPin (credentials, cancellation.Token);
							ShowInfoMessage (Strings.MfaAuth_OldPinHasBeenExpiredWeHaveSentYouNewOne);
						} catch (Exception requestException) {
							log.Error (requestException);
							ShowInfoMessage (requestException);
						}
					}
				} else {
					ShowInfoMessage (ex);
				}
			} catch (Exception ex) {
				ShowInfoMessage (ex);
			}
		}

		/// <summary>
		/// A null exception shows nothing; otherwise the exception is turned into user-facing text.
		/// </summary>
		void ShowInfoMessage (Exception ex)
		{
			if (ex == null) {
				return;
			}
			var message = ExceptionHumanizer.Instance.Humanize(ex);
			ShowInfoMessage (message);
		}

		void ShowInfoMessage(string message)
		{
			// When the view is not in a window, the message is dropped silently; otherwise
			// RunModal blocks until the alert is dismissed.
			if (View.Window == null) {
				return;
			}
			using (var alert = new NSAlert()) {
				alert.AlertStyle = NSAlertStyle.Informational;
				alert.MessageText = message;
				alert.RunModal ();
			}
		}

		void UpdateMessage ()
		{
			var userMessage = string.Empty;
			if (_info != null) {
				var appFont = NSFont.SystemFontOfSize(NSFont.SystemFontSize);
				var fontFamilyName = $"\"{appFont.FamilyName}\"";
				// Email transport picks the e-mail wording, and any other transport picks the
				// mobile-phone wording.
				var destination = Info.PinTransport == PinTransport.Email ? Resources.e_mail_address : Resources.mobile_phone;
				// The quoted system font family name is passed as the third format argument so the
				// HTML text uses the app's font.
				userMessage = string.Format(Resources.Security_code_verification, destination, Info.MaskedPinDestination, fontFamilyName);
			}

            Message.AttributedStringValue = TextUtility.CreateWithHTML(userMessage);
            Pin.BecomeFirstResponder();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
