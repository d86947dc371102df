using System;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;

namespace DorbeVex.Client.Mac.MfaWizard
{
	/// <summary>
	/// Raised by the login window when the account needs a security code: the password typed
	/// (the wizard logs in again with it) and the MFA state the service answered.
	/// </summary>
	public class LaunchMfaWizardEventArgs : EventArgs
	{
		public LaunchMfaWizardEventArgs (string password, MfaAuthStateEnum mfaAuthState)
		{
			Password = password;
			MfaAuthState = mfaAuthState;
		}

		public string Password { get; private set; }

		public MfaAuthStateEnum MfaAuthState { get; private set; }
	}
}
