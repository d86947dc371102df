// Stand-in for the online backup service: one account as the stand-in keeps it (accounts.xml in its data
// folder). Enum-like values are kept as their names, so the file reads plainly and does not depend on the
// proxy or contract enum types.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceStandIn.Accounts
{
    public enum MfaMode
    {
        None,
        /// <summary>A six-digit security code "sent" by e-mail or SMS (written to the stand-in's log).</summary>
        Pin,
        /// <summary>A time-based code (RFC 6238) from an authenticator app; the stand-in logs the current one.</summary>
        Totp
    }

    public sealed class StandInAccount
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string CustomerTypeCode { get; set; }
        public string ReferralCode { get; set; }
        public int EntityId { get; set; }

        /// <summary>Regular, UltraSafe or UltraSafeMax.</summary>
        public string SecurityType { get; set; } = "Regular";

        /// <summary>The hash of the UltraSafeMAX passphrase's key, set when the account turns UltraSafeMAX.</summary>
        public string EncryptionKeyHash { get; set; }

        /// <summary>Active, Cancelled, Expired, Inactive, Locked or Suspended; an active trial turns Expired after its plan end date.</summary>
        public string Status { get; set; } = "Active";

        public bool IsTrial { get; set; }
        public int TrialDays { get; set; }
        public DateTime SignupDate { get; set; }
        public DateTime PlanStartDate { get; set; }
        public DateTime PlanEndDate { get; set; }

        public long AccountSizeMB { get; set; }
        public bool AllowUploadOverAccountSize { get; set; }
        public double? AccountOverQuotaRatio { get; set; }
        public int? ClientThreadsCount { get; set; }
        public bool DeleteBackupDataEnabled { get; set; } = true;

        public MfaMode Mfa { get; set; }

        /// <summary>Email or Sms: where the PIN is "sent".</summary>
        public string PinTransport { get; set; } = "Email";

        public string PendingPin { get; set; }
        public DateTime PendingPinExpiresUtc { get; set; }
        public string TotpSecret { get; set; }

        /// <summary>Devices (DeviceId, or "" when the client sends none) that passed MFA, until the given time.</summary>
        [XmlArrayItem("Device")]
        public List<AuthorizedDevice> AuthorizedDevices { get; set; } = new List<AuthorizedDevice>();

        public string AuthToken { get; set; }
        public DateTime AuthTokenExpiresUtc { get; set; }

        /// <summary>The status as the service reports it now: an active trial past its plan end date is Expired.</summary>
        public string StatusAt(DateTime now)
        {
            if (Status == "Active" && IsTrial && now > PlanEndDate)
                return "Expired";
            return Status;
        }

        internal StandInAccount MemberwiseCloneForCopy()
        {
            var copy = (StandInAccount)MemberwiseClone();
            copy.AuthorizedDevices = new List<AuthorizedDevice>(AuthorizedDevices);
            return copy;
        }

        /// <summary>Where the PIN goes, shown masked as the service shows it (jo***@example.com, ******1234).</summary>
        public string MaskedPinDestination
        {
            get
            {
                if (PinTransport == "Sms")
                {
                    var phone = PhoneNumber ?? string.Empty;
                    return phone.Length <= 4 ? phone : new string('*', phone.Length - 4) + phone.Substring(phone.Length - 4);
                }
                var mail = string.IsNullOrEmpty(Email) ? Login : Email;
                var at = mail.IndexOf('@');
                if (at <= 0)
                    return mail;
                var shown = Math.Min(2, at);
                return mail.Substring(0, shown) + "***" + mail.Substring(at);
            }
        }
    }

    public sealed class AuthorizedDevice
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public DateTime UntilUtc { get; set; }
    }
}
