/*
 * Sends two kinds of report by HTTP POST, as DataContractSerializer XML: a backup-report e-mail to
 * the binding's e-mail server, and monitoring events to its central management server. Both public
 * methods check their input and then hand a body to Post. Post builds the URL, serializes the body
 * once and posts it through a web executor tied to the caller's token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Threading;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Client.Core.Monitoring;
using EmailReportDocument = VALSAFEN.Client.Core.EmailReport.EmailReport;

namespace VALSAFEN.Client.Core.Web.Impl
{
	/// <summary>
	/// Reports go as XML (DataContractSerializer) in an HTTP POST: the e-mail report to the e-mail
	/// server with the session's credentials, monitoring events to the central management server
	/// with the account's token.
	/// </summary>
	public partial class InfiniscaleServer
	{
		public const string EmailReportPath = "/EmailRelay/SendEmail";
		public const string MonitoringPath = "/Monitoring/Event";

		public void SendEmailBackupReport (string from, IEnumerable<string> emails, EmailReportDocument report, IAppInfo appInfo, CancellationToken token)
		{
			if (report == null)
				throw new ArgumentNullException (nameof (report));
			// Null, empty and blank addresses are dropped. If none remain, the call fails before
			// any network work; for example, { "", " " } throws.
			var to = (emails ?? Enumerable.Empty<string> ()).Where (e => !string.IsNullOrWhiteSpace (e)).ToList ();
			if (to.Count == 0)
				throw new ArgumentException ("No address to send the report to.", nameof (emails));

			// The session's login, password and token go with the message. A null appInfo leaves
			// the computer and product fields null.
			Post (binding.EmailServer, EmailReportPath, new EmailMessage {
				UserName = Credentials.Login,
				Password = Credentials.Password,
				AuthToken = Credentials.AuthToken,
				From = from,
				To = to,
				Subject = report.GetSubject (),
				HtmlBody = report.ToHtml (),
				ComputerName = appInfo?.ComputerName,
				ProductName = appInfo?.ProductName,
				ProductVersion = appInfo?.ProductVersion,
			}, token);
			log.Info ("Backup report sent to {0}", string.Join (", ", to));
		}

		public void SendMonitoringEvent (MonitoringEvent monitoringEvent, CancellationToken token)
		{
			if (monitoringEvent == null)
				throw new ArgumentNullException (nameof (monitoringEvent));
			Post (binding.CentralManagementServer, MonitoringPath, monitoringEvent, token);
		}

		void Post<T> (string server, string path, T body, CancellationToken token)
		{
			if (string.IsNullOrEmpty (server))
				throw new InvalidOperationException ("No server is known for " + path);

			// Trailing slashes are trimmed from the server, so a server ending in '/' does not
			// produce a doubled slash before the path.
			var url = server.TrimEnd ('/') + path;
			var content = new MemoryStream ();
			// The body is serialized once, before the executor runs. MemoryStream.WriteTo copies
			// the whole buffer whatever the stream's position, so each run of the request lambda
			// sends the full body.
			new DataContractSerializer (typeof (T)).WriteObject (content, body);
			var executor = new WebExecutorFactory (token).CreateExecutor ();
			executor.Execute (url, null, () => {
				var request = (HttpWebRequest)WebRequest.Create (url);
				request.Method = "POST";
				request.ContentType = "application/xml; charset=utf-8";
				// Cancelling the executor aborts the request, which makes a blocked
				// GetRequestStream or GetResponse end with an exception.
				using (executor.Cancel.Register (request.Abort)) {
					using (var stream = request.GetRequestStream ())
						content.WriteTo (stream);
					// The response is only closed, never read. GetResponse throws WebException for
					// an error status, so reaching the return means the server accepted the post.
					using (request.GetResponse ())
						return true;
				}
			}, null);
		}
	}

	/// <summary>
	/// This is the wire shape of the relay request. Member names default to the property names and
	/// form the XML together with this namespace, so renaming a property changes the payload.
	/// </summary>
	[DataContract (Namespace = "urn:valsafen:email")]
	public class EmailMessage
	{
		[DataMember] public string UserName { get; set; }
		[DataMember] public string Password { get; set; }
		[DataMember] public string AuthToken { get; set; }
		[DataMember] public string From { get; set; }
		[DataMember] public List<string> To { get; set; }
		[DataMember] public string Subject { get; set; }
		[DataMember] public string HtmlBody { get; set; }
		[DataMember] public string ComputerName { get; set; }
		[DataMember] public string ProductName { get; set; }
		[DataMember] public string ProductVersion { get; set; }
	}
}
