using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALSAFEN.Client.Core.EmailReport
{
    /// <summary>Report addresses as typed: one or more, separated by commas, semicolons or spaces.</summary>
    public class EmailMatch
    {
        private static readonly Regex Address = new Regex(
            @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

        private static readonly char[] Separators = { ',', ';', ' ', '\t', '\r', '\n' };

        /// <summary>At least one address and nothing else.</summary>
        public bool Matches(string text)
        {
            var parts = Split(text);
            return parts.Length > 0 && parts.All(p => Address.IsMatch(p));
        }

        /// <summary>The valid addresses, each once, in their order.</summary>
        public string[] GetEmails(string text) => Split(text).Where(p => Address.IsMatch(p)).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();

        private static string[] Split(string text) => (text ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries);
    }
}
