/*
 * Handler signature taking one closing-event argument and returning nothing.
 */
namespace VALSAFEN.Client.Mac
{
	public delegate void AppClosingEventHandler (AppClosingEventArgs eventArgs);
}
