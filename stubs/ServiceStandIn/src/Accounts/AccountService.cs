// Stand-in for the online backup service: plain sign-in, MFA, sign-up and security type of the accounts.
// Nothing here is real security: passwords are compared as stored, and a "sent" PIN is written to the log.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Accounts
{
    public enum SignInState
    {
        Ok,
        WrongCredentials,
        NeedPin,
        NeedTotp,
        WrongPin,
        PinExpired,
        WrongTotp
    }

    public sealed class SignInResult
    {
        public SignInResult(SignInState state, StandInAccount account)
        {
            State = state;
            Account = account;
        }

        public SignInState State { get; }

        /// <summary>A copy of the account as it is after the sign-in; null for wrong credentials.</summary>
        public StandInAccount Account { get; }
    }

    public sealed class AccountService
    {
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(1);
        private static readonly TimeSpan DeviceLifetime = TimeSpan.FromDays(30);
        private readonly StandInLog _log;
        private readonly StandInOptions _options;

        public AccountService(AccountStore store, StandInLog log, StandInOptions options)
        {
            Store = store;
            _log = log;
            _options = options;
        }

        public AccountStore Store { get; }

        /// <summary>An account from a start option: login:password[:option,option...] (see StandInOptions).</summary>
        public StandInAccount FromSpec(string spec)
        {
            var parts = spec.Split(new[] { ':' }, 3);
            if (parts.Length < 2 || parts[0].Length == 0)
                throw new ArgumentException("An account is login:password[:options], not " + spec);
            var today = DateTime.Today;
            var account = NewAccount(parts[0], parts[1], parts[0], null);
            account.IsTrial = false;
            account.PlanEndDate = today.AddYears(1);
            foreach (var option in parts.Length > 2 ? parts[2].Split(',') : new string[0])
            {
                var kv = option.Split(new[] { '=' }, 2);
                var key = kv[0].Trim().ToLowerInvariant();
                var value = kv.Length > 1 ? kv[1].Trim() : string.Empty;
                switch (key)
                {
                    case "mfa": account.Mfa = (MfaMode)Enum.Parse(typeof(MfaMode), value, true); break;
                    case "sms": account.PinTransport = "Sms"; account.PhoneNumber = value; break;
                    case "security": account.SecurityType = Pick(value, "Regular", "UltraSafe"); break;
                    case "status": account.Status = Pick(value, "Active", "Cancelled", "Expired", "Inactive", "Locked", "Suspended"); break;
                    case "trial":
                        account.IsTrial = true;
                        account.TrialDays = int.Parse(value, CultureInfo.InvariantCulture);
                        account.PlanEndDate = today.AddDays(account.TrialDays);
                        break;
                    case "quota": account.AccountSizeMB = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "delete": account.DeleteBackupDataEnabled = Pick(value, "yes", "no") == "yes"; break;
                    case "": break;
                    default: throw new ArgumentException("Unknown account option " + option);
                }
            }
            if (account.Mfa == MfaMode.Totp)
                account.TotpSecret = Totp.NewSecret();
            return account;
        }

        private static string Pick(string value, params string[] names)
            => names.FirstOrDefault(n => string.Equals(n, value, StringComparison.OrdinalIgnoreCase))
               ?? throw new ArgumentException(value + " is none of " + string.Join(", ", names));

        private StandInAccount NewAccount(string login, string password, string email, string firstName)
        {
            var today = DateTime.Today;
            return new StandInAccount
            {
                Login = login,
                Password = password,
                Email = string.IsNullOrEmpty(email) ? login : email,
                FirstName = firstName,
                IsTrial = true,
                TrialDays = _options.TrialDays,
                SignupDate = DateTime.Now,
                PlanStartDate = today,
                PlanEndDate = today.AddDays(_options.TrialDays),
                AccountSizeMB = _options.QuotaMB,
                ClientThreadsCount = 4
            };
        }

        public void AddFromStartOption(string spec)
        {
            var account = FromSpec(spec);
            Store.Put(account);
            _log.Info("Account {0} from start option: {1}, {2}, MFA {3}{4}", account.Login, account.StatusAt(DateTime.Now),
                account.SecurityType, account.Mfa, account.Mfa == MfaMode.Totp ? " (authenticator secret " + account.TotpSecret + ")" : "");
        }

        /// <summary>Sign-up of a trial account; false when the login is taken.</summary>
        public bool SignUp(string firstName, string login, string password, string email, string phone, string customerTypeCode, string referralCode, bool ultraSafe)
        {
            var account = NewAccount(login, password, email, firstName);
            account.PhoneNumber = phone;
            account.CustomerTypeCode = customerTypeCode;
            account.ReferralCode = referralCode;
            account.SecurityType = ultraSafe ? "UltraSafe" : "Regular";
            var added = Store.TryAdd(account);
            _log.Info(added ? "Sign-up of {0}: trial account made ({1}, plan ends {2:d})" : "Sign-up of {0}: login already taken",
                login, account.SecurityType, account.PlanEndDate);
            return added;
        }

        /// <summary>
        /// Signs in with the password (or with the account's current auth token when no password is given) and,
        /// for an MFA account, the security code; issues an auth token when the credentials are right.
        /// </summary>
        public SignInResult SignIn(string login, string password, string token, string pin, string deviceId)
        {
            var result = Store.Use(login, account =>
            {
                if (!CredentialsMatch(account, password, token))
                    return new SignInResult(SignInState.WrongCredentials, null);
                var now = DateTime.UtcNow;
                if (string.IsNullOrEmpty(account.AuthToken) || account.AuthTokenExpiresUtc <= now)
                    account.AuthToken = Guid.NewGuid().ToString("N");
                account.AuthTokenExpiresUtc = now + TokenLifetime;
                var state = MfaState(account, pin, deviceId ?? string.Empty, now);
                return new SignInResult(state, Copy(account));
            });
            _log.Info("Sign-in of {0}: {1}", login, result.State);
            return result;
        }

        private SignInState MfaState(StandInAccount account, string pin, string deviceId, DateTime now)
        {
            if (account.Mfa == MfaMode.None)
                return SignInState.Ok;
            account.AuthorizedDevices.RemoveAll(d => d.UntilUtc <= now);
            if (account.AuthorizedDevices.Any(d => d.Id == deviceId))
                return SignInState.Ok;
            if (account.Mfa == MfaMode.Totp)
            {
                if (string.IsNullOrEmpty(pin))
                {
                    _log.Info("Authenticator app of {0} shows {1}", account.Login, Totp.CodeAt(account.TotpSecret, now));
                    return SignInState.NeedTotp;
                }
                if (!Totp.Verify(account.TotpSecret, pin, now))
                    return SignInState.WrongTotp;
            }
            else
            {
                if (string.IsNullOrEmpty(pin) || account.PendingPin == null)
                    return SignInState.NeedPin;
                if (account.PendingPinExpiresUtc <= now)
                {
                    account.PendingPin = null;
                    return SignInState.PinExpired;
                }
                if (pin != account.PendingPin)
                    return SignInState.WrongPin;
                account.PendingPin = null;
            }
            account.AuthorizedDevices.Add(new AuthorizedDevice { Id = deviceId, UntilUtc = now + DeviceLifetime });
            return SignInState.Ok;
        }

        /// <summary>"Sends" a new PIN to a PIN account (writes it to the log); null when the credentials are wrong.</summary>
        public StandInAccount RequestPin(string login, string password, string token)
        {
            var result = Store.Use(login, account =>
            {
                if (!CredentialsMatch(account, password, token))
                    return null;
                var now = DateTime.UtcNow;
                if (account.Mfa == MfaMode.Totp)
                    _log.Info("Authenticator app of {0} shows {1}", account.Login, Totp.CodeAt(account.TotpSecret, now));
                if (account.Mfa != MfaMode.Pin)
                    return Copy(account);
                account.PendingPin = NewPin();
                account.PendingPinExpiresUtc = now.AddMinutes(_options.PinMinutes);
                _log.Info("MFA security code for {0} sent by {1} to {2}: {3}", account.Login,
                    account.PinTransport == "Sms" ? "SMS" : "e-mail", account.PinTransport == "Sms" ? account.PhoneNumber : account.Email, account.PendingPin);
                return Copy(account);
            });
            if (result == null)
                _log.Info("PIN request for {0}: wrong credentials", login);
            return result;
        }

        /// <summary>Sets the security type (and the UltraSafeMAX key hash); false when the credentials are wrong.</summary>
        public bool SetSecurityType(string login, string password, string token, string securityType, string keyHash)
        {
            var done = Store.Use(login, account =>
            {
                if (!CredentialsMatch(account, password, token))
                    return false;
                account.SecurityType = securityType;
                if (keyHash != null)
                    account.EncryptionKeyHash = keyHash;
                return true;
            });
            _log.Info("Security type of {0}: {1}", login, done ? securityType : "not changed, wrong credentials");
            return done;
        }

        /// <summary>A copy of the account when the credentials are right, else null.</summary>
        public StandInAccount Get(string login, string password, string token)
            => Store.Use(login, account => CredentialsMatch(account, password, token) ? Copy(account) : null, save: false);

        private static bool CredentialsMatch(StandInAccount account, string password, string token)
        {
            if (account == null)
                return false;
            if (!string.IsNullOrEmpty(password))
                return password == account.Password;
            return !string.IsNullOrEmpty(token) && token == account.AuthToken && account.AuthTokenExpiresUtc > DateTime.UtcNow;
        }

        private static StandInAccount Copy(StandInAccount account) => account.MemberwiseCloneForCopy();

        private static string NewPin()
        {
            var bytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("D6");
        }
    }
}
