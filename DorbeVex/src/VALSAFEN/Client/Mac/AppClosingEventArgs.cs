/*
 * Event data for a close request; handlers set Cancel to stop it, which starts false.
 */
using System;

namespace VALSAFEN.Client.Mac
{
	public sealed class AppClosingEventArgs : EventArgs
	{
		public AppClosingEventArgs(CloseType closeType)
		{
			Cancel = false;
			CloseType = closeType;
		}

		public bool Cancel { get; set; }
		public CloseType CloseType { get; private set; }
	}
}
