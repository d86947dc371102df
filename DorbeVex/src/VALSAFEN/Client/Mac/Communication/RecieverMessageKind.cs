namespace VALSAFEN.Client.Mac.Communication
{
	/// <summary>
	/// Ids of the messages one instance of the program sends to the running one.
	/// </summary>
	public enum RecieverMessageKind
	{
		/// <summary>
		/// A scheduled run was started while the program already ran: back up now for the user
		/// in the message's data.
		/// </summary>
		Kickstart = global::Communication.CommunicationMessages.SchedulerTriggered
	}
}
