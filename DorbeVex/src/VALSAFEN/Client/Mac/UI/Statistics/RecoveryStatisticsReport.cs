/*
 * Builds a recovery task's report: a source-to-destination line when the operation is a recover
 * operation, then the number of succeeded operations, then the humanized failure details if
 * present.
 */
using VALSAFEN.Client.Core.Recovery.Queue;
using VALSAFEN.Client.Mac.Properties;

namespace VALSAFEN.Client.Mac.UI.Statistics
{
	public class RecoveryStatisticsReport : StatisticsReport
	{
		public static RecoveryStatisticsReport Create (BaseOperation operation)
		{
			var r = new RecoveryStatisticsReport { HasFails = operation.IsFailed () };
			// Other kinds of operation get no path line.
			var recover = operation as BaseRecoverOperation;
			if (recover != null)
				r.Lines.Add (string.Format ("{0}/{1} -> {2}", recover.SystemName, recover.ServerPath, recover.SavePath));
			r.Lines.Add (string.Format (Resources.StatisticsReport_Recovered, operation.NumOfSucceededOperations ()));
			if (operation.FailDetails != null)
				r.Lines.Add (string.Format (Resources.StatisticsReport_Error, DorbeVex.Client.Mac.ExceptionHumanizer.Instance.Humanize (operation.FailDetails)));
			return r;
		}
	}
}
