/*
 * First wizard screen, which tells the user this device is not authorised and lets them ask for a
 * security code. SendSecurityCode sends the account login, the password and the auth token through
 * RequestPin. When that call returns, it raises PinSended with the returned info, which the owner
 * uses to move to the code-entry screen. When it throws, the error is logged and shown as an
 * alert. Logout only raises LogoutEvent, and SetUserPassword has to be called before a code is
 * sent.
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
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.Client.Mac.UI.Utilities;
using VALSAFEN.Contracts.BackupServer;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac.Misc;

namespace DorbeVex.Client.Mac.MfaWizard {
	
	[Register ("SendSecurityCodeViewController")]
	public partial class SendSecurityCodeViewController : NSLocalizableViewController {

		static ILog log = Context.I.LogManager.GetLog <SendSecurityCodeViewController> ();

		WebAccess _webAccess;

		string _userPassword;

		public event EventHandler LogoutEvent;

		public event EventHandler<PinSendedEventArgs> PinSended;

		public SendSecurityCodeViewController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public SendSecurityCodeViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public SendSecurityCodeViewController () : base ("SendSecurityCodeView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		void Initialize ()
		{

		}

		public void SetUserPassword (string password)
		{
			if (string.IsNullOrEmpty (password)) {
				throw new ArgumentException (nameof (password));
			}
			_userPassword = password;
		}

		/// <summary>
		/// Creates the web client and fills the message once; the system font family name is
		/// wrapped in quotes before it is put into the HTML text.
		/// </summary>
		public override void LoadView()
		{
			base.LoadView ();
			_webAccess = WebAccess.New (ThisApp.BuildWebBinding ());

			var appFont = NSFont.SystemFontOfSize(NSFont.SystemFontSize);
			var fontFamilyName = $"\"{appFont.FamilyName}\"";
			var userNotAuthorisedMessage = string.Format(Resources.This_device_is_not_authorised, fontFamilyName);
			Message.AttributedStringValue = TextUtility.CreateWithHTML(userNotAuthorisedMessage);
		}

		new public SendSecurityCodeView View 
		{
			get {
				return (SendSecurityCodeView)base.View;
			}
		}

		partial void Logout (NSObject sender)
		{
			LogoutEvent?.Invoke (this, EventArgs.Empty);
		}

		/// <summary>
		/// PinSended is raised only when RequestPin returns without throwing, so the owner never
		/// switches screens after a failed request.
		/// </summary>
		partial void SendSecurityCode (NSObject sender)
		{
			var account = UserSession.Instance.AccountInfo;
			using (var cancellation = new CancellationTokenSource ()) {
				try {
					var credentials = new Credentials {
						Login = account.Login,
						Password = _userPassword,
						AuthToken = account.AuthToken
					};
					var info = _webAccess.RequestPin (credentials, cancellation.Token);
					PinSended?.Invoke (this, new PinSendedEventArgs (info));
				} catch (Exception ex) {
					log.Error (ex);
					ShowInfoMessage (ex);
				}
			}
		}

		/// <summary>
		/// A null exception is ignored; any other is turned into user-facing text and shown as an
		/// alert.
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
			// The alert appears only while the view is in a window, and it blocks until the user
			// dismisses it.
			if (View.Window == null) {
				return;
			}
			using (var alert = new NSAlert()) {
				alert.AlertStyle = NSAlertStyle.Informational;
				alert.MessageText = message;
				alert.RunModal ();
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
