using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceStandIn.Hosting;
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
        private class AppInfo : IAppInfo
        {
            public Guid InstallationId { get; } = Guid.NewGuid();
            public string InstallationDir => "/Applications";
            public int EntityID => 0;
            public string ComputerName => "test-mac";
            public OsPlatform OsPlatform => OsPlatform.OSX;
            public string OsVersion => "10.15";
            public string OperatingSystem => "OS X 10.15";
            public bool OsIs64Bits => true;
            public string OsServicePack => "";
            public string OsCulture => "en_US";
            public long OsWinProductType => 0;
            public long OsWinSuiteMask => 0;
            public string ProductName => "Test";
            public string ProductVersion => "1.0";
            public string ProductBuildType => null;
            public int ProductBuildForEntityId => 0;
            public string ClrVersion => Environment.Version.ToString();
            public string PowerShellVersion => null;
        }

        [Fact]
        public void SignUpSignInWrongPasswordAndSecurityCode()
        {
            var sent = new List<string>();
            var options = new StandInOptions { Port = StandInOptions.FreePort(), DataFolder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N")) };
            options.Accounts.Add("mfa@example.com:Secret#1:mfa=pin");
            using (var standIn = StandIn.Start(options, TextWriter.Null))
            {
                standIn.Log.LineWritten += line => { if (line.StartsWith("MFA security code")) sent.Add(line.Split(' ').Last()); };
                var web = WebAccess.New(new SoapWebBinding(standIn.BaseUrl, null, null, null, null, false));
                var app = new AppInfo();
                var none = CancellationToken.None;

                var user = new Credentials { Login = "new@example.com", Password = "Secret#1" };
                web.SignUp(user, new Trial("New", user.Login, true, null, null, null), none);
                var account = web.GetAccountInfo(user, app, null, none);
                Assert.Equal(UserAccountStatus.Active, account.AccountStatus);
                Assert.True(account.IsTrial);
                Assert.Equal(SecurityType.UltraSafe, account.SecurityType);
                Assert.Equal(standIn.BaseUrl, account.BackupServerName);
                Assert.Equal(standIn.BaseUrl, account.UploadServerName);
                Assert.Equal(5120L * 1024 * 1024, account.AccountSize);
                Assert.Equal(0, account.UsedSpace);
                Assert.Equal(MfaAuthStateEnum.Disabled, account.MfaState);

                var wrong = Assert.Throws<WebServiceException>(() => web.GetAccountInfo(new Credentials { Login = user.Login, Password = "nope" }, app, null, none));
                Assert.Equal(ResultCode.InvalidUserNameOrPassword, wrong.Code);

                var mfa = new Credentials { Login = "mfa@example.com", Password = "Secret#1" };
                var pending = web.GetAccountInfo(mfa, app, null, none);
                Assert.Equal(MfaAuthStateEnum.NeedPin, pending.MfaState);
                var info = web.RequestPin(new Credentials { Login = mfa.Login, AuthToken = pending.AuthToken }, none);
                Assert.Equal(PinTransport.Email, info.PinTransport);
                Assert.Equal(MfaAuthStateEnum.Ok, web.GetAccountInfo(mfa, app, sent.Single(), none).MfaState);
            }
            Directory.Delete(options.DataFolder, true);
        }
    }
}
