// Stand-in for the online backup service: the central management server's monitoring (POST /Monitoring/Event,
// a MonitoringEvent of the program: a backup's start, its end with its figures, its schedule turned on or off).
// Each event it gets is kept as it came, under <data>/accounts/<login>/monitoring/<time>-<n>-<kind>.xml.
using System;
using System.IO;
using System.Net;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Reports
{
    public sealed class MonitoringHandler : IRawHandler
    {
        public const string Path = "/Monitoring/Event";

        private readonly AccountService _accounts;
        private readonly DataFolder _data;
        private readonly StandInLog _log;

        public MonitoringHandler(AccountService accounts, DataFolder data, StandInLog log)
        {
            _accounts = accounts;
            _data = data;
            _log = log;
        }

        /// <summary>The events kept for the account, oldest first.</summary>
        public static string[] Events(DataFolder data, string login)
        {
            var folder = System.IO.Path.Combine(data.AccountFolder(login), "monitoring");
            if (!Directory.Exists(folder))
                return new string[0];
            var files = Directory.GetFiles(folder, "*.xml");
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
                ReportRequest.Answer(context.Response, 400, "An XML monitoring event is expected.");
                return true;
            }

            var login = request.Value("Login");
            var kind = request.Value("Kind") ?? "Event";
            var account = string.IsNullOrEmpty(login) ? null : _accounts.Get(login, null, request.Value("AuthToken"));
            if (account == null)
            {
                _log.Info("Monitoring {0} of [{1}] refused: unknown account or token", kind, login);
                ReportRequest.Answer(context.Response, 403, "Unknown account or token.");
                return true;
            }

            var folder = ReportRequest.AccountSubfolder(_data, account.Login, "monitoring");
            File.WriteAllBytes(ReportRequest.NewFile(folder, "-" + DataFolder.SafeName(kind) + ".xml"), request.Body);
            _log.Info("Monitoring {0} of {1} ({2}): status {3}, {4} uploaded, {5} failed", kind, account.Login,
                request.Value("ComputerName"), request.Value("Status") ?? "-", request.Value("TransferredCount"), request.Value("FailedCount"));
            ReportRequest.Answer(context.Response, 200, "ok");
            return true;
        }
    }
}
