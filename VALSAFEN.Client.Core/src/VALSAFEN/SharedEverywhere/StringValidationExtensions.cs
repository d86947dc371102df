using System.Linq;
using System.Text.RegularExpressions;

namespace VALSAFEN.SharedEverywhere
{
    /// <summary>Checks of what a user types into the sign-up and security code forms.</summary>
    public static class StringValidationExtensions
    {
        static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]{2,}$", RegexOptions.CultureInvariant);
        static readonly Regex MfaPin = new Regex(@"^[0-9]{6}$", RegexOptions.CultureInvariant);

        /// <summary>At least two names of letters (hyphens, apostrophes and dots allowed), e.g. "Anna Smith".</summary>
        public static bool IsFullName(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;

            var names = text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            return names.Length >= 2 && names.All(n => n.Any(char.IsLetter) && n.All(c => char.IsLetter(c) || c == '-' || c == '\'' || c == '.'));
        }

        /// <summary>name@domain.tld, with no spaces.</summary>
        public static bool IsEmail(this string text)
        {
            return !string.IsNullOrEmpty(text) && Email.IsMatch(text);
        }

        /// <summary>At least 8 characters, with at least one letter and one digit.</summary>
        public static bool IsStrongPassword(this string text)
        {
            return !string.IsNullOrEmpty(text) && text.Length >= 8 && text.Any(char.IsLetter) && text.Any(char.IsDigit);
        }

        /// <summary>Exactly 6 digits.</summary>
        public static bool IsMfaPin(this string text)
        {
            return !string.IsNullOrEmpty(text) && MfaPin.IsMatch(text);
        }
    }
}
