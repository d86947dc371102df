/*
 * Builds a backup report's subject and HTML body from its statistics and a template string. ToHtml
 * first keeps or drops the FAILED section depending on TotalFailedCount, then replaces each
 * {{Name}} with what Value gives for it. The properties are read at that moment, so they must be
 * set before ToHtml or GetSubject is called. The status text and colour come from
 * Monitoring.StatusOf.
 */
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
    /// The e-mail report of a backup run: the HTML template (backupReportEmailTemplate.html) with
    /// its {{Name}} placeholders filled (HTML-encoded, in the current culture). The part between
    /// &lt;!--FAILED--&gt; and &lt;!--/FAILED--&gt; stays only when files failed; there
    /// {{FailedFileRows}} becomes one table row per failed file.
    /// </summary>
    public class EmailReport
    {
        /// <summary>
        /// Failed files beyond this many are summed up in one closing row.
        /// </summary>
        public const int MaxListedFailedFiles = 100;

        private static readonly Regex Placeholder = new Regex(@"\{\{(\w+)\}\}");
        /// <summary>
        /// Singleline lets the section span lines. The lazy match handles each marked pair on its
        /// own, rather than taking one span from the first opening marker to the last closing one.
        /// </summary>
        private static readonly Regex FailedSection = new Regex(@"<!--FAILED-->(.*?)<!--/FAILED-->", RegexOptions.Singleline);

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
        public string Subject { get; set; }
        /// <summary>CSS colour of the header, such as #1F5F9F.</summary>
        public string HeaderColor { get; set; }

        public string GetSubject() => string.IsNullOrEmpty(Subject) ? $"{AppName} Report - {MachineName} - {Username}" : Subject;

        public string ToHtml()
        {
            // With failures, only the two marker comments are removed; without failures, the whole
            // section goes.
            var html = FailedSection.Replace(template, m => statistics.TotalFailedCount > 0 ? m.Groups[1].Value : string.Empty);
            // Value gives null for names it does not know, so such a placeholder, e.g. {{Foo}},
            // stays in the output as written.
            return Placeholder.Replace(html, m => Value(m.Groups[1].Value) ?? m.Value);
        }

        private string Value(string name)
        {
            var culture = CultureInfo.CurrentCulture;
            var status = Monitoring.Monitoring.StatusOf(statistics);
            switch (name)
            {
                case "Subject": return Encode(GetSubject());
                case "Username": return Encode(Username);
                case "AppName": return Encode(AppName);
                case "MachineName": return Encode(MachineName);
                case "BackupName": return Encode(BackupName);
                case "HeaderColor": return Encode(string.IsNullOrEmpty(HeaderColor) ? "#1F5F9F" : HeaderColor);
                // Status and StatusColor are not encoded, as they are fixed texts or enum names.
                // Any status other than the two named prints its enum name.
                case "Status": return status == BackupResultStatus.CompletedWithErrors ? "Completed with errors" : status == BackupResultStatus.Succeeded ? "Completed" : status.ToString();
                // Green only for success, grey for cancelled, and red for everything else,
                // completed with errors included.
                case "StatusColor": return status == BackupResultStatus.Succeeded ? "#27AE60" : status == BackupResultStatus.Cancelled ? "#7F8C8D" : "#C0392B";
                case "StartTime": return Encode(statistics.StartTimeUtc.ToLocalTime().ToString("g", culture));
                // A run with no end time yet shows the current time.
                case "EndTime": return Encode((statistics.EndTimeUtc ?? DateTime.UtcNow).ToLocalTime().ToString("g", culture));
                case "Duration": return statistics.Duration.ToString(@"hh\:mm\:ss", culture);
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
            // Only the first MaxListedFailedFiles, in the collection's order, become rows.
            var listed = statistics.FilesFailed.Take(MaxListedFailedFiles).ToList();
            foreach (var file in listed)
                rows.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", Encode(file.Path), Encode(file.Error?.Message)).AppendLine();
            // With 130 failures, 100 rows are listed and one more row says "... 30 more".
            if (statistics.FilesFailed.TotalCount > listed.Count)
                rows.AppendFormat("<tr><td colspan=\"2\">... {0} more</td></tr>", Number(statistics.FilesFailed.TotalCount - listed.Count)).AppendLine();
            return rows.ToString();
        }

        /// <summary>
        /// N0 groups digits and shows no decimals, e.g. 12345 becomes 12,345 in an English culture.
        /// </summary>
        private static string Number(int value) => value.ToString("N0", CultureInfo.CurrentCulture);

        /// <summary>
        /// Null prints as nothing instead of failing, e.g. when no error is set.
        /// </summary>
        private static string Encode(string text) => WebUtility.HtmlEncode(text ?? string.Empty);
    }
}
