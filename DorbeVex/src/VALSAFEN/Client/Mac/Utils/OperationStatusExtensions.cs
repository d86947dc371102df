using VALSAFEN.Client.Mac.UI.Progress;

namespace VALSAFEN.Client.Mac.Utils
{
	public static class OperationStatusExtensions
	{
		/// <summary>Done, Cancelled and Failed are end states.</summary>
		public static bool IsFinished (this OperationStatus status)
		{
			return status == OperationStatus.Done || status == OperationStatus.Cancelled || status == OperationStatus.Failed;
		}
	}
}
