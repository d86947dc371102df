using System.Collections.Generic;
using System.Threading;
using VALSAFEN.Client.Core.Monitoring;
using EmailReportDocument = VALSAFEN.Client.Core.EmailReport.EmailReport;

namespace VALSAFEN.Client.Core.Web
{
	/// <summary>
	/// What the program reports of its backups: the e-mail report (to the e-mail server) and the
	/// monitoring events (to the central management server).
	/// </summary>
	public partial interface IInfiniscaleServer
	{
		/// <summary>Sends the report of a backup run as an HTML mail to the addresses.</summary>
		void SendEmailBackupReport (string from, IEnumerable<string> emails, EmailReportDocument report, IAppInfo appInfo, CancellationToken token);

		/// <summary>Tells the central management server of a backup's start, end or schedule.</summary>
		void SendMonitoringEvent (MonitoringEvent monitoringEvent, CancellationToken token);
	}
}
