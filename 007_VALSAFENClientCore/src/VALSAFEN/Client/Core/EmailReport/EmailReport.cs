using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using VALSAFEN.Client.Core.Engine;
using VALSAFEN.Client.Core.Monitoring;
using VALSAFEN.SharedEverywhere;

namespace VALSAFEN.Client.Core.EmailReport
{
    /// <summary>
    /// The e-mail report of a backup run: the program's HTML template (backupReportEmailTemplate.html)
    /// filled with the run's figures. A placeholder is written {{Name}}; the part between
    /// &lt;!--FAILED--&gt; and &lt;!--/FAILED--&gt; is kept only when files failed, with
    /// {{FailedFileRows}} as one table row per failed file. Texts are HTML-encoded; dates and
    /// numbers follow the current culture.
    /// </summary>
    public class EmailReport
    {
        /// <summary>Failed files listed in the report; the rest are only counted.</summary>
        public const int MaxListedFailedFiles = 100;

        private static readonly Regex Placeholder = new Regex(@"\{\{(\w+)\}\}", RegexOptions.Compiled);
        private static readonly Regex FailedSection = new Regex(@"<!--FAILED-->(.*?)<!--/FAILED-->", RegexOptions.Compiled | RegexOptions.Singleline);

        private readonly IBackupStatistics statistics;
        private readonly string template;

        public EmailReport(IBackupStatistics statistics, string template)
        {
            if (statistics == null)
                throw new ArgumentNullException(nameof(statistics));
            if (template == null)
                throw new ArgumentNullException(nameof(template));

            this.statistics = statistics;
            this.template = template;
        }

        public string Username { get; set; }
        public string AppName { get; set; }
        public string MachineName { get; set; }
        public string BackupName { get; set; }

        /// <summary>The mail's subject; "AppName Report - MachineName - Username" when not set.</summary>
        public string Subject { get; set; }

        /// <summary>Background of the report's header, a CSS colour such as #1F5F9F.</summary>
        public string HeaderColor { get; set; }

        public string GetSubject()
        {
            return string.IsNullOrEmpty(Subject) ? string.Format("{0} Report - {1} - {2}", AppName, MachineName, Username) : Subject;
        }

        /// <summary>"Completed", "Completed with errors", "Failed" or "Cancelled".</summary>
        public string Status
        {
            get
            {
                switch (Monitoring.Monitoring.StatusOf(statistics))
                {
                    case BackupResultStatus.Failed:
                        return "Failed";
                    case BackupResultStatus.Cancelled:
                        return "Cancelled";
                    case BackupResultStatus.CompletedWithErrors:
                        return "Completed with errors";
                    default:
                        return "Completed";
                }
            }
        }

        /// <summary>The report as the HTML body of the mail.</summary>
        public string ToHtml()
        {
            var failed = statistics.TotalFailedCount;
            var html = FailedSection.Replace(template, m => failed > 0 ? m.Groups[1].Value : string.Empty);
            return Placeholder.Replace(html, m => Value(m.Groups[1].Value) ?? m.Value);
        }

        /// <summary>The text of a placeholder, HTML-encoded (the failed file rows are HTML already); null for an unknown one.</summary>
        private string Value(string name)
        {
            var culture = CultureInfo.CurrentCulture;
            switch (name)
            {
                case "Subject": return Encode(GetSubject());
                case "Username": return Encode(Username);
                case "AppName": return Encode(AppName);
                case "MachineName": return Encode(MachineName);
                case "BackupName": return Encode(BackupName);
                case "HeaderColor": return Encode(string.IsNullOrEmpty(HeaderColor) ? "#1F5F9F" : HeaderColor);
                case "Status": return Encode(Status);
                case "StatusColor": return statistics.IsFailed || statistics.TotalFailedCount > 0 ? "#C0392B" : statistics.IsCancelled ? "#7F8C8D" : "#27AE60";
                case "StartTime": return Encode(statistics.StartTimeUtc.ToLocalTime().ToString("g", culture));
                case "EndTime": return Encode((statistics.EndTimeUtc ?? DateTime.UtcNow).ToLocalTime().ToString("g", culture));
                case "Duration": return Encode(statistics.Duration.ToString(@"hh\:mm\:ss", culture));
                case "TransferredCount": return Number(statistics.TotalTransferedCount);
                case "TransferredSize": return Encode(statistics.TotalTransferedUncompressedSize.ToSizeString());
                case "UnchangedCount": return Number(statistics.TotalUnchangedCount);
                case "SkippedCount": return Number(statistics.TotalSkippedCount);
                case "FailedCount": return Number(statistics.TotalFailedCount);
                case "RemovedCount": return Number(statistics.TotalRemovedCount);
                case "ProcessedCount": return Number(statistics.TotalProcessedCount);
                case "Error": return Encode(statistics.Error?.Message);
                case "FailedFileRows": return FailedFileRows();
                default: return null;
            }
        }

        private string FailedFileRows()
        {
            var rows = new StringBuilder();
            foreach (var file in statistics.FilesFailed.Take(MaxListedFailedFiles))
                rows.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", Encode(file.Path), Encode(file.Error?.Message)).AppendLine();
            var more = statistics.FilesFailed.TotalCount - Math.Min(statistics.FilesFailed.Count(), MaxListedFailedFiles);
            if (more > 0)
                rows.AppendFormat("<tr><td colspan=\"2\">... {0} more</td></tr>", Number(more)).AppendLine();
            return rows.ToString();
        }

        private static string Number(int value) => value.ToString("N0", CultureInfo.CurrentCulture);

        private static string Encode(string text) => WebUtility.HtmlEncode(text ?? string.Empty);
    }
}
