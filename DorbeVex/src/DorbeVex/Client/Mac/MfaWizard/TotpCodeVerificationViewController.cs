/*
 * Runs the TOTP step of multi-factor sign-in. LoadView wires a six-digit numeric formatter to the
 * PIN field and fills the prompt texts. The caller must pass the account password through
 * SetUserPassword before the user presses login. The login action checks the PIN format, then
 * signs in with the session account's login, the stored password and the PIN. Failures appear as
 * modal alerts, and Back clears the PIN and tells the owner through BackClicked.
 */
using System;
using System.CodeDom.Compiler;
using Foundation;
using AppKit;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using System.Linq;
using VALSAFEN.SharedEverywhere;
using Operations.Logger;
using DorbeVex.Client.Mac.Misc;
using VALSAFEN.Client.Core.Web.Impl;
using Resources = VALSAFEN.Client.Mac.Properties.Resources;
using VALSAFEN.Contracts.Infiniscale;

namespace DorbeVex.Client.Mac.MfaWizard
{
    [Register("TotpCodeVerificationViewController")]
    public class TotpCodeVerificationViewController : NSLocalizableViewController, ILogged
    {
        private RequestPinInfo _info;
        private WebAccess _webAccess;
        /// <summary>
        /// Set only by SetUserPassword; LoginAction sends it to Login as it stands, so it is null
        /// if that method was never called.
        /// </summary>
        private string _userPassword;

        [Outlet]
        private NSButton btnLogin { get; set; }

        [Outlet]
        private NSTextField Message { get; set; }

        [Outlet]
        private NSTextField Message2 { get; set; }

        [Outlet]
        private NSTextField Pin { get; set; }

        public event EventHandler BackClicked;

        public TotpCodeVerificationViewController(IntPtr handle) : base(handle) => Initialize();

        [Foundation.Export("initWithCoder:")]
        public TotpCodeVerificationViewController(NSCoder coder) : base(coder) => Initialize();

        /// <summary>
        /// Loads its view from the nib named "TotpCodeVerificationView" in the main bundle.
        /// </summary>
        public TotpCodeVerificationViewController() : base("TotpCodeVerificationView", NSBundle.MainBundle) => Initialize();

        public ILog Log { get; } = Context.I.LogManager.GetLog<TotpCodeVerificationViewController>();

        void Initialize() { }

        public override void LoadView()
        {
            base.LoadView();
            _webAccess = WebAccess.New(Mac.ThisApp.BuildWebBinding());

            // Keeps the field to at most six digits while typing; NumberOnlyFormatter rejects any
            // other keystroke.
            Pin.Formatter = new NumberOnlyFormatter(6);

            Message.StringValue = Resources.Totp_security_code_verification;
            Message2.StringValue = Resources.Totp_enter_pin;
        }

        public new TotpCodeVerificationView View => (TotpCodeVerificationView)base.View;

        public void SetUserPassword(string password)
        {
            // The password passes through Guard.AgainstNullOrEmpty before it is stored.
            _userPassword = Guard.AgainstNullOrEmpty(password, nameof(password));
        }

        [Foundation.Action("Back:")]
        private void Back(NSObject sender)
        {
            // Clears the PIN first so that returning to this step later starts with an empty
            // field.
            Pin.StringValue = string.Empty;
            BackClicked?.Invoke(this, EventArgs.Empty);
        }

        [Foundation.Action("LoginAction:")]
        private void LoginAction(NSObject sender)
        {
            // The format check runs before any sign-in call, so a malformed PIN never reaches
            // UserSession.
            if (!Pin.StringValue.IsMfaPin())
            {
                //Show info message about pin
                ShowInfoMessage(Strings.MfaAuth_PinConsistsOfExactly6Digits);
                return;
            }
            else
            {
                var account = UserSession.Instance.AccountInfo;
                try
                {
                    UserSession.Instance.Login(account.Login, _userPassword, Pin.StringValue);
                }
                catch (MfaAuthException ex) when (ex.AuthState == MfaAuthStateEnum.Mfa_InvalidTotpCode)
                {
                    // An invalid TOTP code gets its own message; every other failure, including
                    // other MFA states, falls to the general handler below.
                    ShowInfoMessage(Resources.MfaAuth_Totp_InvalidCode);
                }
                catch (Exception ex)
                {
                    ShowInfoMessage(ex);
                }
            }
        }

        #region Misc

        private void ShowInfoMessage(Exception ex)
        {
            if (ex == null)
                return;

            // Turns the exception into user-facing text through ExceptionHumanizer.
            var message = ExceptionHumanizer.Instance.Humanize(ex);
            ShowInfoMessage(message);
        }

        private void ShowInfoMessage(string message)
        {
            // The alert is skipped when the view is not in a window, so errors raised off-screen
            // stay silent.
            if (View.Window == null)
                return;

            using (var alert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Informational,
                MessageText = message,
            })
            {
                // RunModal blocks until the user dismisses the alert, and the using block then
                // disposes it.
                alert.RunModal();
            }
        }
        #endregion

        /// <summary>
        /// Disposes each outlet and sets it to null, so a second call does nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (btnLogin != null)
            {
                btnLogin.Dispose();
                btnLogin = null;
            }

            if (Message != null)
            {
                Message.Dispose();
                Message = null;
            }

            if (Message2 != null)
            {
                Message2.Dispose();
                Message2 = null;
            }

            if (Pin != null)
            {
                Pin.Dispose();
                Pin = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }


    /// <summary>
    /// Limits a text field to decimal digits and at most MaxChars characters as the user edits.
    /// </summary>
    internal class NumberOnlyFormatter : NSFormatter
    {
        public NumberOnlyFormatter(int maxChars)
        {
            MaxChars = Guard.AgainstLessThanZero(maxChars, nameof(maxChars));
        }

        public int MaxChars { get; }

        /// <summary>
        /// Returns null for a null value; otherwise it returns the value's text.
        /// </summary>
        public override string StringFor(NSObject value) => value?.ToString();

        public override bool GetObjectValue(out NSObject obj, string str, out NSString error)
        {
            error = null;
            // Every string is accepted and wrapped in an NSString, so no conversion error is ever
            // reported.
            obj = new NSString(str);
            return true;
        }
        public override bool IsPartialStringValid(ref string partialString, out NSRange proposedSelRange, string origString, NSRange origSelRange, out string error)
        {
            error = string.Empty;
            proposedSelRange = default;
            // Any edit is rejected when it adds a non-digit or when the result is longer than
            // MaxChars. With MaxChars 6, "12a" and "1234567" fail and "123456" passes, and an
            // empty field passes because All is true on no characters.
            return partialString.All(c => char.IsDigit(c)) && !(partialString.Length > MaxChars);
        }
    }
}
