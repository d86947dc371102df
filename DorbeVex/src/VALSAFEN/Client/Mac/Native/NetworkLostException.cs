using System;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// A server call was cancelled because the network went away while it ran.
	/// </summary>
	public class NetworkLostException : Exception
	{
		public NetworkLostException ()
			: base ("The network connection was lost. Please check your internet connection and try again.")
		{
		}
	}
}
