using System;
using System.Collections.Generic;
using System.Linq;

namespace VALSAFEN.Client.Core.Validation
{
    /// <summary>
    /// Refuses a password that is too close to the user's own data: one that contains the login,
    /// the e-mail address or its name part, or the first name (any case).
    /// </summary>
    public static class UserPasswordValidation
    {
        public class PasswordValidationData
        {
            public string Login { get; set; }

            public string Email { get; set; }

            public string FirstName { get; set; }

            public string Password { get; set; }
        }

        /// <summary>Throws PasswordComplexValidationException when the password is too close.</summary>
        public static void ValidatePassword(PasswordValidationData data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            var password = data.Password ?? string.Empty;
            var parts = new List<string> { data.Login, data.Email, data.Email?.Split('@')[0] };
            parts.AddRange((data.FirstName ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            // Parts shorter than 3 characters (initials) would refuse too many passwords.
            if (parts.Any(p => !string.IsNullOrEmpty(p) && p.Length >= 3 && password.IndexOf(p, StringComparison.OrdinalIgnoreCase) >= 0))
                throw new PasswordComplexValidationException("The password must not contain your name, login or e-mail address.");
        }
    }

    [Serializable]
    public class PasswordComplexValidationException : Exception
    {
        public PasswordComplexValidationException(string message)
            : base(message)
        {
        }
    }
}
