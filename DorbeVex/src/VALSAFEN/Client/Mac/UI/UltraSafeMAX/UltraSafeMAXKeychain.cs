using System;
using System.Security;

namespace VALSAFEN.Client.Mac.UI.UltraSafeMAX
{
	/// <summary>
	/// Stores and reads one passphrase per user in the macOS keychain under the key "UltraSafeMAX -
	/// " followed by the username.
	/// </summary>
	public class UltraSafeMAXKeychain: IUltraSafeMAXKeychain
	{
		private readonly string key;

		public UltraSafeMAXKeychain(string username)
		{
			// Null, empty and whitespace-only usernames are all rejected, so every instance has a
			// non-blank key.
			if (string.IsNullOrWhiteSpace (username)) {
				throw new ArgumentNullException ("username");
			}
			key = string.Format("UltraSafeMAX - {0}", username);
		}

		#region IUltraSafeMAXKeychain implementation
		public bool ContainsPassphrase ()
		{
			var storedPassphrase = DorbeVex.Client.Mac.Keychain.GetPassword (key);
			// An empty stored value counts as no passphrase, matching GetPassphrase.
			return !string.IsNullOrEmpty(storedPassphrase);
		}

		public SecureString GetPassphrase ()
		{
			var storedPassphrase = DorbeVex.Client.Mac.Keychain.GetPassword (key);
			// Returns null when nothing or an empty string is stored.
			return string.IsNullOrEmpty(storedPassphrase) ? null : storedPassphrase.ToSecureString();
		}

		public void SetPassphrase(SecureString passphrase)
		{
			if (passphrase == null) {
				throw new ArgumentNullException ("passphrase");
			}
			// The keychain call takes a plain string, so the secure string is converted just
			// before storing.
			DorbeVex.Client.Mac.Keychain.SetPassword (key, passphrase.ToInsecureString ());
		}
		#endregion
	}
}
