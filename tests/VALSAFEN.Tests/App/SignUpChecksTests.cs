/*
 * Checks the string checks used by the sign-up form and the code pages, and the password rule
 * against the user's name and e-mail, without the UI or the service.
 */
using VALSAFEN.Client.Core.Validation;
using VALSAFEN.SharedEverywhere;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>The checks the sign-up form and the security code pages make before calling the service.</summary>
    public class SignUpChecksTests
    {
        [Fact]
        public void FormFieldChecks()
        {
            Assert.True("Anna Smith".IsFullName());
            Assert.False("Anna".IsFullName());
            Assert.False("Anna 42".IsFullName());
            Assert.True("anna@example.com".IsEmail());
            Assert.False("anna@example".IsEmail());
            Assert.False("anna smith@example.com".IsEmail());
            Assert.True("Winter2024".IsStrongPassword());
            Assert.False("Winter".IsStrongPassword());
            Assert.False("winterwinter".IsStrongPassword());
            Assert.True("012345".IsMfaPin());
            Assert.False("12345".IsMfaPin());
            Assert.False("1234567".IsMfaPin());
            Assert.False("12a456".IsMfaPin());
        }

        [Fact]
        public void PasswordCloseToTheNameOrEmailIsRefused()
        {
            // Only the password varies; name, e-mail and login stay fixed, so each case tests the
            // password against them.
            UserPasswordValidation.PasswordValidationData Form(string password) => new UserPasswordValidation.PasswordValidationData
            {
                FirstName = "Jo Anderson", Email = "jo.smith@example.com", Login = "jo.smith@example.com", Password = password
            };

            // Refused though the e-mail's local part appears in upper case, so the comparison
            // ignores case.
            Assert.Throws<PasswordComplexValidationException>(() => UserPasswordValidation.ValidatePassword(Form("JO.SMITH99")));
            // Refused because it contains the surname of the full name.
            Assert.Throws<PasswordComplexValidationException>(() => UserPasswordValidation.ValidatePassword(Form("anderson1")));
            // A name part shorter than three letters ("Jo") does not count.
            UserPasswordValidation.ValidatePassword(Form("Joker2024"));
        }
    }
}
