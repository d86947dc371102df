/*
 * Handler for clicked URLs taking sender and arguments, returning a bool.
 */
namespace VALSAFEN.Client.Mac
{
	public delegate bool UrlClickedEventHandler (object sender, UrlClickedEventArgs e);
}
