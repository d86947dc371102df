/*
 * Five operation states: waiting, in progress, done, cancelled or failed.
 */
using System;

namespace VALSAFEN.Client.Mac.UI.Progress
{
	public enum OperationStatus
	{
		Waiting,
		InProgress,
		Done,
		Cancelled,
		Failed
	}
}
