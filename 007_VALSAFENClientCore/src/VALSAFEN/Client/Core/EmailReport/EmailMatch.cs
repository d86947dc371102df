using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALSAFEN.Client.Core.EmailReport
{
    /// <summary>
    /// The e-mail addresses a user types for the reports: one or more, separated by commas,
    /// semicolons or spaces.
    /// </summary>
    public class EmailMatch
    {
        private static readonly Regex Address = new Regex(
            @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly char[] Separators = { ',', ';', ' ', '\t', '\r', '\n' };

        /// <summary>True when the text holds at least one address and nothing else.</summary>
        public bool Matches(string text)
        {
            var parts = Split(text);
            return parts.Length > 0 && parts.All(IsAddress);
        }

        /// <summary>The valid addresses of the text, each once, in their order.</summary>
        public string[] GetEmails(string text)
        {
            return Split(text).Where(IsAddress).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public static bool IsAddress(string text)
        {
            return !string.IsNullOrEmpty(text) && Address.IsMatch(text);
        }

        private static string[] Split(string text)
        {
            return (text ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
