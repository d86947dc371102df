/*
 * Runs WebAccess against a locally started service through the full SOAP binding. It signs up a
 * new trial account and signs in to it, then signs in with a wrong password. It then goes through
 * the security-code flow for an MFA account. The code the service would send is captured from the
 * service log, so the last sign-in can use it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VALSAFEN.Client.Core.Domain;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Client.Core.Web.SignUp;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using VALSAFEN.Contracts.Shared;
using VALSAFEN.SoapReferences;
using Xunit;

namespace VALSAFEN.Tests.Web
{
    /// <summary>The account job against the service stand-in: WebAccess -> SoapWebBinding -> ClientServiceProxy, ASMX and WCF.</summary>
    public class StandInAccountJobTests
    {
        [Fact]
        public void SignUpSignInWrongPasswordAndSecurityCode()
        {
            var sent = new List<string>();
            using (var standIn = App.ProgramRun.StartService(null, "mfa@:mfa=pin"))
            {
                // The code is the last word of the log line, and sent should end with exactly one
                // entry.
                standIn.Log.LineWritten += line => { if (line.StartsWith("MFA security code")) sent.Add(line.Split(' ').Last()); };
                var web = WebAccess.New(new SoapWebBinding(standIn.BaseUrl, null, null, null, null, false));
                var app = new Report.App();
                var none = CancellationToken.None;

                var user = new Credentials { Login = "new@example.com", Password = "Secret#1" };
                // The trial argument is built from the same login as the credentials.
                web.SignUp(user, new Trial("New", user.Login, true, null, null, null), none);
                var account = web.GetAccountInfo(user, app, null, none);
                Assert.Equal(UserAccountStatus.Active, account.AccountStatus);
                Assert.True(account.IsTrial);
                Assert.Equal(SecurityType.UltraSafe, account.SecurityType);
                Assert.Equal(standIn.BaseUrl, account.BackupServerName);
                Assert.Equal(standIn.BaseUrl, account.UploadServerName);
                // The account size is 5120 MiB, which is 5 GiB or 5,368,709,120 bytes.
                Assert.Equal(5120L * 1024 * 1024, account.AccountSize);
                Assert.Equal(0, account.UsedSpace);
                Assert.Equal(MfaAuthStateEnum.Disabled, account.MfaState);

                var wrong = Assert.Throws<WebServiceException>(() => web.GetAccountInfo(new Credentials { Login = user.Login, Password = "nope" }, app, null, none));
                Assert.Equal(ResultCode.InvalidUserNameOrPassword, wrong.Code);

                var mfa = new Credentials { Login = "mfa@example.com", Password = "Secret123" };
                // Without a code the MFA account gets NeedPin and an AuthToken; the request for a
                // code uses that token, not the password.
                var pending = web.GetAccountInfo(mfa, app, null, none);
                Assert.Equal(MfaAuthStateEnum.NeedPin, pending.MfaState);
                var info = web.RequestPin(new Credentials { Login = mfa.Login, AuthToken = pending.AuthToken }, none);
                Assert.Equal(PinTransport.Email, info.PinTransport);
                // Single() fails unless exactly one code was logged.
                Assert.Equal(MfaAuthStateEnum.Ok, web.GetAccountInfo(mfa, app, sent.Single(), none).MfaState);
                // The service's data folder is removed while the service still runs.
                Directory.Delete(standIn.Data.Root, true);
            }
        }
    }
}
