// Stand-in for the online backup service: what the program reports of its backups, an XML body
// (DataContractSerializer) POSTed to a server, read here by element name and kept in the account's folder:
//   POST /Monitoring/Event      central management server: a backup's start, end with its figures, schedule on/off;
//                               kept as received in <data>/accounts/<login>/monitoring/<time>-<n>.xml
//   POST /EmailRelay/SendEmail  e-mail server: an HTML backup report; not mailed, kept as a mail file
//                               (From, To, Subject, then the HTML) in <data>/accounts/<login>/reports/<time>-<n>.eml
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Reports
{
    public sealed class ReportHandlers : IRawHandler
    {
        private readonly AccountService _accounts;
        private readonly DataFolder _data;
        private readonly StandInLog _log;

        public ReportHandlers(AccountService accounts, DataFolder data, StandInLog log)
        {
            _accounts = accounts;
            _data = data;
            _log = log;
        }

        public bool TryHandle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var monitoring = path.Equals("/Monitoring/Event", StringComparison.OrdinalIgnoreCase);
            if (!monitoring && !path.Equals("/EmailRelay/SendEmail", StringComparison.OrdinalIgnoreCase))
                return false;

            XElement root = null;
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            try { root = XDocument.Parse(Encoding.UTF8.GetString(body.ToArray())).Root; } catch (System.Xml.XmlException) { }
            Func<string, XElement> element = name => root?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            Func<string, string> value = name => element(name)?.Value;

            var login = value(monitoring ? "Login" : "UserName");
            var account = string.IsNullOrEmpty(login) ? null : _accounts.Get(login, monitoring ? null : value("Password"), value("AuthToken"));
            var to = element("To")?.Elements().Select(e => e.Value).ToArray() ?? new string[0];
            if (account == null || (!monitoring && to.Length == 0))
            {
                _log.Info("{0} of [{1}] refused: {2}", path, login, account == null ? "wrong credentials or token" : "no address");
                Answer(context.Response, account == null ? 403 : 400);
                return true;
            }

            var folder = Path.Combine(_data.AccountFolder(account.Login), monitoring ? "monitoring" : "reports");
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            if (monitoring)
            {
                File.WriteAllBytes(file + ".xml", body.ToArray());
                _log.Info("Monitoring {0} of {1}: status {2}, {3} uploaded, {4} failed", value("Kind"), account.Login,
                    value("Status") ?? "-", value("TransferredCount"), value("FailedCount"));
            }
            else
            {
                File.WriteAllText(file + ".eml", "From: " + value("From") + "\nTo: " + string.Join(", ", to) + "\nSubject: " + value("Subject")
                    + "\nDate: " + DateTime.UtcNow.ToString("r") + "\nX-Computer: " + value("ComputerName")
                    + "\nContent-Type: text/html; charset=utf-8\n\n" + value("HtmlBody"));
                _log.Info("E-mail report of {0} to {1}: {2}", account.Login, string.Join(", ", to), value("Subject"));
            }
            Answer(context.Response, 200);
            return true;
        }

        private static void Answer(HttpListenerResponse response, int status)
        {
            response.StatusCode = status;
            response.Close();
        }
    }
}
