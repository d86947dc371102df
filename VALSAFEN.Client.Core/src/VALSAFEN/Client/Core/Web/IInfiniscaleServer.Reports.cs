using System.Collections.Generic;
using System.Threading;
using VALSAFEN.Client.Core.Monitoring;
using EmailReportDocument = VALSAFEN.Client.Core.EmailReport.EmailReport;

namespace VALSAFEN.Client.Core.Web
{
	public partial interface IInfiniscaleServer
	{
		/// <summary>Sends a backup run's report as an HTML mail to the addresses (the e-mail server).</summary>
		void SendEmailBackupReport (string from, IEnumerable<string> emails, EmailReportDocument report, IAppInfo appInfo, CancellationToken token);

		/// <summary>Tells the central management server of a backup's start, end or schedule.</summary>
		void SendMonitoringEvent (MonitoringEvent monitoringEvent, CancellationToken token);
	}
}
