/*
 * Event data that carries a RequestPinInfo, fixed at construction, to handlers of a PIN-sent
 * event.
 */
namespace VALSAFEN.Client.Mac
{
	using System;
	using Contracts.Infiniscale.DataContracts.Mfa;

	#region Events

	public sealed class PinSendedEventArgs : EventArgs
	{
		public PinSendedEventArgs(RequestPinInfo info)
		{
			Info = info;
		}

		public RequestPinInfo Info { get; private set; }
	}

	#endregion
}
