/*
 * Asks for a passphrase in a reusable sheet and checks it against the server before handing it
 * back. ShowWindowAsSheet returns a task that completes when EndSheet runs, with the validated
 * passphrase on success or null on cancel. OK runs the check on a background task by building a
 * LocalEncKey from the encrypted input and asking it for the secret; the completion handler then
 * either ends the sheet or shows an error and leaves it open. The sheetRunning flag and the
 * per-show TaskCompletionSource keep one showing from bleeding into the next.
 */
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using VALSAFEN.Client.Core.Secure;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.SharedEverywhere;
using DorbeVex.Client.Mac;
using DorbeVex.Client.Mac.Misc;

namespace VALSAFEN.Client.Mac.UI.UltraSafeMAX
{
	[Register ("UltraSafeMaxWindowController")]
	public class UltraSafeMaxWindowController : NSLocalizableWindowController
	{
		#region Fields
		
		private IInfiniscaleServer infiniscale;
	
		/// <summary>
		/// Set only after GetSecret returns without throwing, and reset to null on every showing,
		/// so a cancelled sheet yields null.
		/// </summary>
		private SecureString validatedPassphrase;
		/// <summary>
		/// Recreated for each showing and completed exactly once by EndSheet.
		/// </summary>
		private TaskCompletionSource<SecureString> tcs;
		private bool sheetRunning;		
		
		private const string SheetDidEndSelectorName = "sheetDidEnd:returnCode:contextInfo:";
	
		#endregion
				
		#region Init
		
		public UltraSafeMaxWindowController(IntPtr handle) : base (handle)
		{
			Initialize();
		}
		
		[Export("initWithCoder:")]
		public UltraSafeMaxWindowController(NSCoder coder) : base (coder)
		{
			Initialize();
		}
		
		public UltraSafeMaxWindowController(IInfiniscaleServer infiniscale) : base ("UltraSafeMaxWindow")
		{
			if (infiniscale == null) {
				throw new ArgumentNullException ("infiniscale");
			}
			this.infiniscale = infiniscale;
			Initialize();
		}
		
		private void Initialize()
		{
		}
		
		#endregion
				
		#region Properties
		
		new public UltraSafeMaxWindow Window
		{
			get { return (UltraSafeMaxWindow) base.Window; }
		}
		
		#endregion
		
		#region NSWindowController
		
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();			
			
			var descriptionText = Resources.UltraSafeMaxWindowController_AwakeFromNib_ultrasafe_please_enter_passphrase;
			var supportLinkText = Resources.UltraSafeMaxWindowController_AwakeFromNib_contact_customer_support_;
			
			// The link covers the substring of the description that equals the support text,
			// starting where that text occurs and spanning its length.
			DescriptionLabel.Linkify (descriptionText, descriptionText.IndexOf (supportLinkText), supportLinkText.Length, ThisApp.Config.GetSupportUrl ());
		}
		
		#endregion
		
		#region Publics
		
		public Task<SecureString> ShowWindowAsSheet(NSWindow parent)
		{
			// A second call while a sheet is open is refused, because it would replace the pending
			// task that the first caller is awaiting.
			if (sheetRunning) {
				throw new InvalidOperationException ("Window is already running as sheet");
			}
			
			// This window gets reused. Reset members that change
			sheetRunning = true; 
			validatedPassphrase = null;
			tcs = new TaskCompletionSource<SecureString>();
			
			// Show Sheet
			NSApplication.SharedApplication.BeginSheet(Window, parent, this, new ObjCRuntime.Selector(SheetDidEndSelectorName), IntPtr.Zero);
			return tcs.Task;
		}
		
		// DidEnd needs to be called by the caller
		[Export (SheetDidEndSelectorName)]
		void HandleSheetDidEnd (NSWindow sheet, nint returnCode, IntPtr context)
		{
			Window.OrderOut(this);
		}

		public SecureString ValidatedPassphrase {
			get { return validatedPassphrase; }
		}
		
		#endregion
		#region Privates
		
		private void Progress(bool inProgress)
		{
			// While validating, the old error is cleared and all inputs are disabled so the
			// passphrase cannot be resubmitted until the background task finishes.
			if (inProgress)
			{
				ErrorLabel.StringValue = string.Empty;
				ErrorLabel.Hidden = true;
				ProgressFlower.StartAnimation(this);
			}
			else
			{
				ProgressFlower.StopAnimation(this);
			}
			
			PassphraseTextBox.Enabled = !inProgress;
			OkBtn.Enabled = !inProgress;
			CancelBtn.Enabled = !inProgress;
		}
		
		private void EndSheet()
		{
			NSApplication.SharedApplication.EndSheet(Window);
			// The flag is cleared before SetResult, because continuations of the returned task may
			// run inside SetResult and may want to show the sheet again.
			sheetRunning = false;
			tcs.SetResult(validatedPassphrase);
		}
		
		#endregion
		
		#region IBAction
		
		[Action ("CancelBtnClicked:")]
		void CancelBtnClicked (NSObject sender)
		{
			EndSheet();
		}
		
		[Action ("OkBtnClicked:")]
		void OkBtnClicked (NSObject sender)
		{
			string passphrase = PassphraseTextBox.StringValue;
		
			// An empty field is ignored and the sheet stays open.
			if (string.IsNullOrEmpty(passphrase)) {
				return;
			}
					
			string encryptedPassphrase = StringEncryption.Encrypt (passphrase);
			Progress(true);
			// Validation runs off the main thread; GetSecret reports a wrong passphrase by
			// throwing, which leaves validatedPassphrase untouched.
			var awaiter = Task.Factory.StartNew (() => {
				// Is Valid
				IEncKey encKey = new LocalEncKey(infiniscale, infiniscale.Credentials.Login, encryptedPassphrase);
				encKey.GetSecret (CancellationToken.None); 
	
				// Set phrase
				validatedPassphrase = passphrase.ToSecureString ();
			}).GetAwaiter ();

			// The continuation is posted through the captured synchronization context, which lets
			// it update the outlets.
			awaiter.OnCompleted (() => {
				try {
					// The field is cleared and the controls re-enabled before GetResult, so both
					// the success and the failure paths reset the form.
					PassphraseTextBox.StringValue = string.Empty;
					Progress (false);

					// Rethrows any exception from the background task, sending a failed check to
					// the catch blocks instead of EndSheet.
					awaiter.GetResult ();
					EndSheet ();
					
				} catch (HashVerificationException) {
					// A hash mismatch gets the localized "validation failed" text; any other error
					// shows its own message, and in both cases the sheet stays open for another
					// try.
					ErrorLabel.StringValue = Resources.UltraSafeMaxWindowController_OkBtnClicked_Passphrase_validation_failed;
					ErrorLabel.Hidden = false;
					
				} catch (Exception ex) {
					ErrorLabel.StringValue = ex.Message;
					ErrorLabel.Hidden = false; 
				}
			});
		}
		
		#endregion
		
		#region Disposal
		
		#region Outlets

		[Outlet]
		NSButton CancelBtn { get; set; }

		[Outlet]
		NSClickableURLTextField DescriptionLabel { get; set; }

		[Outlet]
		NSTextField ErrorLabel { get; set; }

		[Outlet]
		NSButton OkBtn { get; set; }

		[Outlet]
		NSSecureTextField PassphraseTextBox { get; set; }

		[Outlet]
		NSProgressIndicator ProgressFlower { get; set; }
		
		#endregion
		
		/// <summary>
		/// Disposes each connected outlet and nulls it, so repeated calls skip what was already
		/// released.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (PassphraseTextBox != null) {
				PassphraseTextBox.Dispose ();
				PassphraseTextBox = null;
			}

			if (ErrorLabel != null) {
				ErrorLabel.Dispose ();
				ErrorLabel = null;
			}

			if (ProgressFlower != null) {
				ProgressFlower.Dispose ();
				ProgressFlower = null;
			}

			if (CancelBtn != null) {
				CancelBtn.Dispose ();
				CancelBtn = null;
			}

			if (OkBtn != null) {
				OkBtn.Dispose ();
				OkBtn = null;
			}

			if (DescriptionLabel != null) {
				DescriptionLabel.Dispose ();
				DescriptionLabel = null;
			}
		}
		
		#endregion
	}
}
