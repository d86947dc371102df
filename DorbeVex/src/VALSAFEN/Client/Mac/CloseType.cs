/*
 * Distinguishes two ways of closing: exiting the app or logging out.
 */
namespace VALSAFEN.Client.Mac
{
	public enum CloseType
	{
		Exit,
		Logout
	}
}
