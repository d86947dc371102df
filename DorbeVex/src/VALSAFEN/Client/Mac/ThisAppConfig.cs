using System;
using System.Linq;
using Foundation;

namespace VALSAFEN.Client.Mac
{
	/// <summary>
	/// The program's settings, kept in the user defaults (NSUserDefaults) as on a Mac: the login
	/// window's saved users, last login and "auto login", the chosen language, the computer name
	/// reported to the service, the web pages the program links to and the branding switches.
	/// </summary>
	public class ThisAppConfig
	{
		const string LastLoginKey = "LastLogin";
		const string UsersKey = "Users";
		const string AutoLoginKey = "AutoLogin";
		const string SelectedLocaleNameKey = "SelectedLocaleName";
		const string ComputerNameKey = "ComputerName";
		const string ShowLocalizedStringKey = "ShowLocalizedString";
		const string CanCreateTrialAccountKey = "CanCreateTrialAccount";
		const string CanUpgradeKey = "CanUpgrade";
		const string ForgetPassUrlKey = "ForgetPassUrl";
		const string SupportUrlKey = "SupportUrl";
		const string UpgradeUrlKey = "UpgradeUrl";
		const string RecoveryBatchSizeKey = "RecoveryBatchSize";
		const string SendEmailReportsFromKey = "SendEmailReportsFrom";

		const string DefaultForgetPassUrl = "https://secure.storage-service.example/account/forgot-password";
		const string DefaultSupportUrl = "https://www.storage-service.example/support";
		const string DefaultSendEmailReportsFrom = "reports@storage-service.example";
		const string DefaultUpgradeUrl = "https://secure.storage-service.example/account/upgrade?login={0}";

		static NSUserDefaults Defaults => NSUserDefaults.StandardUserDefaults;

		/// <summary>The user who logged in last; the login window fills it in.</summary>
		public string LastLogin {
			get { return Defaults.StringForKey (LastLoginKey); }
			set { SetString (LastLoginKey, value); }
		}

		/// <summary>The users who have logged in on this computer, in the order they first did.</summary>
		public string[] Users {
			get { return Defaults.StringArrayForKey (UsersKey) ?? new string[0]; }
			set {
				Defaults.SetValueForKey (NSArray.FromStrings (value ?? new string[0]), new NSString (UsersKey));
				Defaults.Synchronize ();
			}
		}

		/// <summary>Log in with the password kept in the keychain when the program starts.</summary>
		public bool AutoLogin {
			get { return Defaults.BoolForKey (AutoLoginKey); }
			set { SetBool (AutoLoginKey, value); }
		}

		/// <summary>The culture the user chose from the language menu; empty follows the system.</summary>
		public string SelectedLocaleName {
			get { return Defaults.StringForKey (SelectedLocaleNameKey); }
			set { SetString (SelectedLocaleNameKey, value); }
		}

		/// <summary>Wraps texts that come from the resources so that missing translations show.</summary>
		public bool ShowLocalizedString {
			get { return Defaults.BoolForKey (ShowLocalizedStringKey); }
		}

		/// <summary>Whether the login window offers to sign up for a trial account.</summary>
		public bool CanCreateTrialAccount {
			get { return GetBool (CanCreateTrialAccountKey, true); }
		}

		/// <summary>Whether a trial account is offered the upgrade link.</summary>
		public bool CanUpgrade {
			get { return GetBool (CanUpgradeKey, true); }
		}

		/// <summary>How many entries one page of a recovery list (deleted files) asks the service for.</summary>
		public int RecoveryBatchSize {
			get { var n = (int)Defaults.IntForKey (RecoveryBatchSizeKey); return n > 0 ? n : 1000; }
		}

		/// <summary>The sender of the e-mail backup reports.</summary>
		public string SendEmailReportsFrom {
			get { return Defaults.StringForKey (SendEmailReportsFromKey) ?? DefaultSendEmailReportsFrom; }
		}

		/// <summary>
		/// Set at start from the arguments, never saved: a new device id on every request.
		/// </summary>
		public bool RandomizeDeviceId { get; set; }

		/// <summary>
		/// The name under which this computer's backups are kept on the service. Taken from the
		/// host name the first time and then kept, so renaming the host doesn't start a new set.
		/// </summary>
		public string GetComputerName ()
		{
			var name = Defaults.StringForKey (ComputerNameKey);
			if (string.IsNullOrWhiteSpace (name)) {
				name = Environment.MachineName;
				SetString (ComputerNameKey, name);
			}
			return name;
		}

		/// <summary>Recovered versions of this many bytes or more are decrypted straight into their place.</summary>
		public long StreamRecoverThreshold {
			get { return 10L * 1024 * 1024; }
		}

		/// <summary>Files that programs read as soon as they appear: recovered whole in the temp folder first.</summary>
		public string[] NonStreamRecoverExtensions {
			get { return new[] { "db", "sqlite", "plist" }; }
		}

		public string GetForgetPassUrl ()
		{
			return Defaults.StringForKey (ForgetPassUrlKey) ?? DefaultForgetPassUrl;
		}

		public string GetSupportUrl ()
		{
			return Defaults.StringForKey (SupportUrlKey) ?? DefaultSupportUrl;
		}

		/// <summary>The upgrade page of the given account.</summary>
		public string GetUpgradeUrl (string login)
		{
			var format = Defaults.StringForKey (UpgradeUrlKey) ?? DefaultUpgradeUrl;
			return string.Format (format, Uri.EscapeDataString (login ?? string.Empty));
		}

		static bool GetBool (string key, bool defaultValue)
		{
			return Defaults.ObjectForKey (key) == null ? defaultValue : Defaults.BoolForKey (key);
		}

		static void SetString (string key, string value)
		{
			if (value == null)
				Defaults.RemoveObject (key);
			else
				Defaults.SetString (value, key);
			Defaults.Synchronize ();
		}

		static void SetBool (string key, bool value)
		{
			Defaults.SetBool (value, key);
			Defaults.Synchronize ();
		}
	}
}
