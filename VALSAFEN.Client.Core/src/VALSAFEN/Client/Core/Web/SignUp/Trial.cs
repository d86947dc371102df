/*
 * Holds the sign-up details that WebAccess.SignUp passes to CreateTrialAccount alongside the login
 * and password; a Trial cannot change after it is built. The constructor's parameter order differs
 * from that call's argument order, so match values by name when changing either.
 */
namespace VALSAFEN.Client.Core.Web.SignUp
{
    /// <summary>What a new trial account is made with, besides its login and password.</summary>
    public class Trial
    {
        public Trial(string firstName, string email, bool isUltraSafe, string referralCode, string phoneNumber, string customerTypeCode)
        {
            FirstName = firstName;
            Email = email;
            IsUltraSafe = isUltraSafe;
            ReferralCode = referralCode;
            PhoneNumber = phoneNumber;
            CustomerTypeCode = customerTypeCode;
        }

        public string FirstName { get; }

        public string Email { get; }

        public bool IsUltraSafe { get; }

        public string ReferralCode { get; }

        public string PhoneNumber { get; }

        public string CustomerTypeCode { get; }
    }
}
