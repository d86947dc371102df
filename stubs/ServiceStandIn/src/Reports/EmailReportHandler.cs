// Stand-in for the online backup service: the e-mail server (POST /EmailRelay/SendEmail, an EmailMessage of the
// program: an HTML backup report for one or more addresses). Nothing is mailed: each report is kept as a mail
// file under <data>/accounts/<login>/reports/<time>-<n>.eml (From, To, Subject, then the HTML).
using System;
using System.IO;
using System.Net;
using System.Text;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Reports
{
    public sealed class EmailReportHandler : IRawHandler
    {
        public const string Path = "/EmailRelay/SendEmail";

        private readonly AccountService _accounts;
        private readonly DataFolder _data;
        private readonly StandInLog _log;

        public EmailReportHandler(AccountService accounts, DataFolder data, StandInLog log)
        {
            _accounts = accounts;
            _data = data;
            _log = log;
        }

        /// <summary>The reports kept for the account, oldest first.</summary>
        public static string[] Reports(DataFolder data, string login)
        {
            var folder = System.IO.Path.Combine(data.AccountFolder(login), "reports");
            if (!Directory.Exists(folder))
                return new string[0];
            var files = Directory.GetFiles(folder, "*.eml");
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        public bool TryHandle(HttpListenerContext context)
        {
            if (!string.Equals(context.Request.Url.AbsolutePath, Path, StringComparison.OrdinalIgnoreCase))
                return false;

            var request = context.Request.HttpMethod == "POST" ? ReportRequest.Read(context.Request) : null;
            if (request == null)
            {
                ReportRequest.Answer(context.Response, 400, "An XML e-mail message is expected.");
                return true;
            }

            var login = request.Value("UserName");
            var account = string.IsNullOrEmpty(login) ? null : _accounts.Get(login, request.Value("Password"), request.Value("AuthToken"));
            var to = request.Values("To");
            if (account == null || to.Length == 0)
            {
                _log.Info("E-mail report of [{0}] refused: {1}", login, account == null ? "wrong credentials" : "no address");
                ReportRequest.Answer(context.Response, account == null ? 403 : 400, account == null ? "Wrong credentials." : "No address.");
                return true;
            }

            var mail = new StringBuilder()
                .Append("From: ").AppendLine(request.Value("From"))
                .Append("To: ").AppendLine(string.Join(", ", to))
                .Append("Subject: ").AppendLine(request.Value("Subject"))
                .Append("Date: ").AppendLine(DateTime.UtcNow.ToString("r"))
                .Append("X-Computer: ").AppendLine(request.Value("ComputerName"))
                .Append("X-Product: ").AppendLine((request.Value("ProductName") + " " + request.Value("ProductVersion")).Trim())
                .AppendLine("Content-Type: text/html; charset=utf-8")
                .AppendLine()
                .Append(request.Value("HtmlBody"));
            var folder = ReportRequest.AccountSubfolder(_data, account.Login, "reports");
            File.WriteAllText(ReportRequest.NewFile(folder, ".eml"), mail.ToString(), new UTF8Encoding(false));
            _log.Info("E-mail report of {0} to {1}: {2}", account.Login, string.Join(", ", to), request.Value("Subject"));
            ReportRequest.Answer(context.Response, 200, "ok");
            return true;
        }
    }
}
