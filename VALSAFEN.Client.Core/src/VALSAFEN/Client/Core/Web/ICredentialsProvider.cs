namespace VALSAFEN.Client.Core.Web
{
	/// <summary>
	/// The credentials of the current session, asked for at each call, so that a renewed sign-in
	/// is used at once.
	/// </summary>
	public interface ICredentialsProvider
	{
		Credentials GetCredentials ();
	}
}
