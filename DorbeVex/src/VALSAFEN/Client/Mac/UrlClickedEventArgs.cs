using System;
using Foundation;

namespace VALSAFEN.Client.Mac
{
	/// <summary>
	/// The link a user clicked in an NSClickableURLTextField.
	/// </summary>
	public class UrlClickedEventArgs : EventArgs
	{
		public UrlClickedEventArgs (NSUrl url)
		{
			Url = url;
		}

		public NSUrl Url { get; private set; }
	}
}
