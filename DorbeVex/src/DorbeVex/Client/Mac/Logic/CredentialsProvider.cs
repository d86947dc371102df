using System;
using VALSAFEN.Client.Core.Web;

namespace DorbeVex.Client.Mac.Logic
{
	/// <summary>
	/// The credentials of the logged-in user of a session: the login, the password kept in the
	/// keychain at login and the token the service gave with the account.
	/// </summary>
	public class CredentialsProvider : ICredentialsProvider
	{
		readonly UserSession session;

		public CredentialsProvider (UserSession session)
		{
			if (session == null)
				throw new ArgumentNullException (nameof (session));

			this.session = session;
		}

		/// <summary>Throws when no one is logged in.</summary>
		public Credentials GetCredentials ()
		{
			var account = session.AccountInfo;
			if (account == null)
				throw new InvalidOperationException ("No user is logged in.");

			return new Credentials {
				Login = account.Login,
				Password = Keychain.GetPassword (account.Login),
				AuthToken = account.AuthToken
			};
		}
	}
}
