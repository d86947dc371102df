/*
 * Collects sign-up details in a window, validates them, and creates an account through the shared
 * user session on a background thread. When UltraSafe Max is ticked, setting a passphrase follows
 * as a second step. Listeners learn the outcome through SignupStateChanged, which is posted to the
 * synchronization context captured at construction. They get the username and password once the
 * account exists, and two nulls on cancel or window close. Progress locks the inputs during the
 * work and clears the secret fields afterwards, and changeUltraSafeMaxAction keeps the two
 * UltraSafe checkboxes exclusive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation;
using AppKit;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Validation;
using VALSAFEN.Client.Core.Web.SignUp;
using VALSAFEN.Client.Mac;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac.Misc;
using CoreGraphics;

namespace DorbeVex.Client.Mac
{
	[Register("SignUpWindowController")]
	public class SignUpWindowController : NSLocalizableWindowController
	{
		public event Action<string, string> SignupStateChanged;

		/// <summary>
		/// This is captured when the controller is constructed, so construction must happen on a
		/// thread with a synchronization context, normally the UI thread, for listeners to run
		/// there.
		/// </summary>
		readonly SynchronizationContext syncContext = SynchronizationContext.Current;

		#region Constructors

		// Called when created from unmanaged code
		public SignUpWindowController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public SignUpWindowController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Call to load from the XIB/NIB file
		public SignUpWindowController () : base ("SignUpWindow")
		{
			Initialize ();
		}
		
		// Shared initialization code
		void Initialize ()
		{
		}

		#endregion

		//strongly typed window accessor
		public new SignUpWindow Window {
			get { return (SignUpWindow)base.Window; }
		}

		/// <summary>
		/// Closing the window counts as a cancel: listeners get two nulls, and returning true lets
		/// the window close.
		/// </summary>
		[Export("windowShouldClose:")]
		public bool WindowShouldClose(NSObject obj)
		{
			cancelAction (this);
			return true;
		}
		
		void ShowAlert (string message, NSAlertStyle style = NSAlertStyle.Informational)
		{
			using (var alert = new NSAlert ())
			{
				alert.AlertStyle = style;
				alert.MessageText = message;
				// The alert is shown as a sheet attached to this window and disposed when the
				// using block ends.
				alert.RunSheetModal (Window);
			}
		}

		#region Properties

		[Outlet]
		NSButton btnCancel { get; set; }

		[Outlet]
		NSButton btnCreate { get; set; }

		[Outlet]
		NSButton checkBoxIsUltraSafe { get; set; }

		[Outlet]
		NSButton checkBoxIsUltrasafeMax { get; set; }

		[Outlet]
		NSSecureTextField confirmPasswordTextField { get; set; }

		[Outlet]
		NSTextField emailTextField { get; set; }

		[Outlet]
		NSTextField firstNameTextField { get; set; }

		[Outlet]
		NSButton helpUltrasafe { get; set; }

		[Outlet]
		NSButton helpUltrasafeMax { get; set; }

		[Outlet]
		NSSecureTextField passPhraseConfirmTextField { get; set; }

		[Outlet]
		NSSecureTextField passPhraseTextField { get; set; }

		[Outlet]
		NSSecureTextField passwordTextField { get; set; }

		[Outlet]
		NSProgressIndicator progressIndicator { get; set; }

		#endregion

		void OnSignupStateChanged (string username, string password)
		{
			var handler = SignupStateChanged;
			// The handler is copied to a local so it cannot turn null between the check and the
			// call. Posting means listeners run later on the captured context, not inside this
			// method.
			if (handler != null)
				syncContext.Post (o => handler (username, password), null);
		}



		#region Events
		
		// Invoked when one of the UltraSafe help buttons is pushed.
		[Action("AboutUltraSafeClicked:")]
		void AboutUltraSafeClicked (NSObject sender)
		{
			var button = sender as NSView;
			if (button != null) {
				// Passing null converts the bounds to window coordinates. The point is the
				// button's centre; for example, a 20×20 button at (100,40) gives (110,50).
				var buttonRect = button.ConvertRectToView (button.Bounds, null);

				var point = new CGPoint (buttonRect.X + buttonRect.Width / 2, buttonRect.Y + buttonRect.Height / 2);

				string message = Resources.SignUpWindowController_AboutUltraSafeClicked_ultrasafe_hint;
				string messageMax = Resources.SignUpWindowController_AboutUltraSafeClicked_ultrasafe_max_hint;

				var text = message;
				// Only the Max help button shows the Max hint; any other sender view shows the
				// plain hint.
				if (button == helpUltrasafeMax)
					text = messageMax;

				var tooltipWindow = NSTooltipWindow.GetInstance (text, NSTooltipWindow.Style.Tooltip, point, button.Window, NSTooltipWindow.Position.Right, buttonRect.Width / 2);

				// The tooltip is added as a child window so it stays above the sign-up window and
				// moves with it.
				Window.AddChildWindow (tooltipWindow, NSWindowOrderingMode.Above);
				tooltipWindow.MakeKeyWindow ();
			}
		}
		
		// Invoked when the user cancels the login sheet.
		[Action("cancelAction:")]
		void cancelAction (NSObject sender)
		{
			OnSignupStateChanged(null, null);
		}
		
		//
		// Invoked when the UltraSafe checkbox states change.
		// UltraSafe and UltraSafe Max are mutually exclusive
		[Action("changeUltraSafeMaxAction:")]
		void changeUltraSafeMaxAction (NSObject sender)
		{
			var button = sender as NSButton;
			if (button == null)
				return;

			// Ticking Max unticks plain UltraSafe and enables the passphrase fields. Ticking plain
			// unticks Max, and unticking either one falls through; both of these paths disable and
			// clear the passphrase fields.
			if (button.State == NSCellStateValue.On) {
				if (button == checkBoxIsUltrasafeMax) {
					checkBoxIsUltraSafe.State = NSCellStateValue.Off;

					passPhraseTextField.Enabled = true;
					passPhraseConfirmTextField.Enabled = true;
					return;
				} else {
					checkBoxIsUltrasafeMax.State = NSCellStateValue.Off;
				}
			}

			// Clearing here means a passphrase typed for Max is not kept once Max is off.
			passPhraseTextField.Enabled = false;
			passPhraseConfirmTextField.Enabled = false;
			passPhraseTextField.StringValue = string.Empty;
			passPhraseConfirmTextField.StringValue = string.Empty;
		}
		
		// Invoked when the Create button is clicked.
		[Action("createAction:")]
		async void createAction (NSObject sender)
		{
			var firstName = firstNameTextField.StringValue;
			var email = emailTextField.StringValue;
			var password = passwordTextField.StringValue;
			var confirmPassword = confirmPasswordTextField.StringValue;
			var isUltraSafe = checkBoxIsUltraSafe.State == NSCellStateValue.On;
			var isUltraSafeMax = checkBoxIsUltrasafeMax.State == NSCellStateValue.On;

			var passphraseText = passPhraseTextField.StringValue;
			var passphraseConfirm = passPhraseConfirmTextField.StringValue;

			// This stays null unless Max is ticked, and its nullness later decides whether the
			// passphrase step runs.
			System.Security.SecureString passphrase = null;

			// verify fields
			if (!firstName.IsFullName ()) {
				// The checks run in a fixed order and stop at the first failure with a single
				// alert: full name, email, strength, complexity rules, matching confirmation, then
				// passphrase.
				ShowAlert (Resources.SignUpWindowController_createAction_full_name_verification_allert);
				return;
			}
			if (!email.IsEmail ()) {
				ShowAlert (Resources.SignUpWindowController_createAction_email_verification_allert);
				return;
			}

			// make sure the password is required.
			if (!password.IsStrongPassword ()) {
				ShowAlert (Resources.SignUpWindowController_createAction_password_verification_allert);
				return;
			}

			try {
				// The email is passed as both Email and Login along with the first name. A
				// complexity failure is shown using the exception's own message.
				UserPasswordValidation.ValidatePassword (
					new UserPasswordValidation.PasswordValidationData {
						Email = email,
						FirstName = firstName,
						Login = email,
						Password = password
					});
			} catch (PasswordComplexValidationException complexEx) {
				ShowAlert (complexEx.Message); 

				return;
			}

			if (!string.Equals (password, confirmPassword)) {
				ShowAlert (Resources.SignUpWindowController_createAction_Password_and_Confirm_Password_must_be_the_same);
				return;
			}

			// Passphrase checks apply only to Max. Plain UltraSafe only sets a flag on the trial
			// request.
			if (isUltraSafeMax) {
				if (string.IsNullOrWhiteSpace (passphraseText)) {
					ShowAlert (Resources.SignUpWindowController_createAction_Please_enter_valid_passphrase__Passphrase_cannot_be_empty);
					return;
				}
				if (!string.Equals (passphraseText, passphraseConfirm)) {
					ShowAlert (Resources.SignUpWindowController_createAction_Passphrase_and_Confirm_Passphrase_must_be_the_same);
					return;
				}
				passphrase = passphraseText.ToSecureString();
			}							
			Progress (true);

			// This separates a failed sign-up from a failed passphrase step. Once the account
			// exists, the error text reports the partial result and listeners are still told.
			var signupDone = false;

			try {
				// Only the name, email and UltraSafe flag carry data; the last three arguments are
				// empty strings.
				var trialRequest = new Trial (firstName, email, isUltraSafe, "", "", "");
				// Blocking session calls run on the thread pool so the window stays responsive.
				// Each await resumes on the UI context, where controls are touched.
				await Task.Run (() => {
					UserSession.Instance.SignUp (email, password, trialRequest);
				});
				signupDone = true;

				if (passphrase != null)
				{
					await Task.Run (() => {
						UserSession.Instance.SetUltraSafeMaxSecurity (email, password, passphrase);
					});
				}
				
				Progress (false);
			}
			catch (Exception ex)
			{
				// Progress(false) runs on both the success and failure paths. It re-enables the
				// inputs and clears the passwords, so after a failure the user must retype them.
				Progress (false);

				if (signupDone) {
					// The format string receives a newline as {0} and the humanized error as {1}.
					var message = string.Format (Resources.SignUpWindowController_createAction_ultrasafe_max_creation_failed, Environment.NewLine, ExceptionHumanizer.Instance.Humanize(ex));
					ShowAlert (message, NSAlertStyle.Critical);
				} else {
					ShowAlert (ExceptionHumanizer.Instance.Humanize (ex), NSAlertStyle.Critical);
				}
			}
			// This is reached both on full success and when only the passphrase step failed, so
			// listeners get the credentials whenever the account exists.
			if(signupDone)
				OnSignupStateChanged (email, password);
		}
		#endregion

		/// <summary>
		/// Each outlet is disposed and set to null; the null checks make repeated calls harmless.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{

			if (passPhraseConfirmTextField != null) {
				passPhraseConfirmTextField.Dispose ();
				passPhraseConfirmTextField = null;
			}

			if (passPhraseTextField != null) {
				passPhraseTextField.Dispose ();
				passPhraseTextField = null;
			}

			if (helpUltrasafeMax != null) {
				helpUltrasafeMax.Dispose ();
				helpUltrasafeMax = null;
			}

			if (helpUltrasafe != null) {
				helpUltrasafe.Dispose ();
				helpUltrasafe = null;
			}

			if (checkBoxIsUltrasafeMax != null) {
				checkBoxIsUltrasafeMax.Dispose ();
				checkBoxIsUltrasafeMax = null;
			}

			if (btnCancel != null) {
				btnCancel.Dispose ();
				btnCancel = null;
			}

			if (btnCreate != null) {
				btnCreate.Dispose ();
				btnCreate = null;
			}

			if (checkBoxIsUltraSafe != null) {
				checkBoxIsUltraSafe.Dispose ();
				checkBoxIsUltraSafe = null;
			}

			if (confirmPasswordTextField != null) {
				confirmPasswordTextField.Dispose ();
				confirmPasswordTextField = null;
			}

			if (emailTextField != null) {
				emailTextField.Dispose ();
				emailTextField = null;
			}

			if (firstNameTextField != null) {
				firstNameTextField.Dispose ();
				firstNameTextField = null;
			}

			if (passwordTextField != null) {
				passwordTextField.Dispose ();
				passwordTextField = null;
			}

			if (progressIndicator != null) {
				progressIndicator.Dispose ();
				progressIndicator = null;
			}
		}

		#region Private methods
		
		//
		// Configures the controls for state transition
		//
		void Progress (bool start)
		{
			// Toggles every input together, the passphrase fields only while UltraSafeMAX is ticked;
			// on stop, all secret fields are cleared whether or not sign-up succeeded.
			if (start)
				progressIndicator.StartAnimation (this);
			else
				progressIndicator.StopAnimation (this);
			
			// Cancel and Create are toggled along with the fields, so no second submission or
			// cancel can start while work is running.
			firstNameTextField.Enabled = !start;
			emailTextField.Enabled = !start;
			passwordTextField.Enabled = !start;
			confirmPasswordTextField.Enabled = !start;
			checkBoxIsUltraSafe.Enabled = !start;
			checkBoxIsUltrasafeMax.Enabled = !start;
			helpUltrasafe.Enabled = !start;
			helpUltrasafeMax.Enabled = !start;
			// The passphrase fields are re-enabled only when Max is still ticked, which matches
			// the rule in changeUltraSafeMaxAction.
			passPhraseTextField.Enabled = !start && checkBoxIsUltrasafeMax.State == NSCellStateValue.On;
			passPhraseConfirmTextField.Enabled = !start && checkBoxIsUltrasafeMax.State == NSCellStateValue.On;
			btnCancel.Enabled = !start;
			btnCreate.Enabled = !start;
			
			if (!start) {
				passwordTextField.StringValue = "";
				confirmPasswordTextField.StringValue = "";
				passPhraseTextField.StringValue = "";
				passPhraseConfirmTextField.StringValue = "";
			}
		}
		#endregion
	}	
}
