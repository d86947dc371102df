/*
 * Drives the sign-up window and the MFA login through one program run per test, then reads all the
 * output when End is called. Do starts the program on its first call with the test's own home
 * folder, and types every later script into the same run. In scripts, "|" stands for a line break.
 * Codes the service would send are read from its log by CodeAfter. The shared Options object lets
 * a test change how long a PIN stays valid while the service runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceStandIn.Hosting;
using Xunit;

namespace VALSAFEN.Tests.App
{
    /// <summary>
    /// The sign-up window and the MFA wizard as a user drives them, with their own service stand-in
    /// (the codes it "sends" are read from its log).
    /// </summary>
    public class SignUpAndMfaTests : IDisposable
    {
        /// <summary>
        /// Shared with the lazily started service, so a change to PinMinutes reaches the service
        /// that is already running.
        /// </summary>
        static readonly StandInOptions Options = new StandInOptions();
        static readonly Lazy<StandIn> Service = new Lazy<StandIn>(() => ProgramRun.StartService(Options, "pin@:mfa=pin", "totp@:mfa=totp"));

        readonly string home = ProgramRun.NewFolder();
        ProgramRun program;

        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts its own program with its
        /// own home folder on its first Do.
        /// </summary>
        void Do(string actions) => (program = program ?? new ProgramRun(Service.Value.BaseUrl, home)).Type(actions.Replace("|", "\n") + "\n");

        string End() => program.End();

        /// <summary>
        /// Disposes the program only if a script was typed.
        /// </summary>
        public void Dispose() => program?.Dispose();

        /// <summary>The next line of the stand-in's log that ends with a code, after running actions.</summary>
        static string CodeAfter(string prefix, Action actions)
        {
            string code = null;
            using (var got = new ManualResetEventSlim())
            {
                // Subscribes before running the actions so the log line cannot be missed. The code
                // is the last space-separated word of a line that starts with prefix, and a later
                // match overwrites it until the handler is removed.
                Action<string> seen = line => { if (line.StartsWith(prefix)) { code = line.Split(' ').Last(); got.Set(); } };
                Service.Value.Log.LineWritten += seen;
                actions();
                // Waits up to 60 seconds and fails the test if no code appeared.
                Assert.True(got.Wait(60000), "no code in the stand-in's log");
                Service.Value.Log.LineWritten -= seen;
            }
            return code;
        }

        /// <summary>
        /// Gives a six-digit code that differs from code: "000000" for any other code, and "111111"
        /// when code is "000000".
        /// </summary>
        static string Other(string code) => code == "000000" ? "111111" : "000000";

        const string Login = "set LoginNameCombo {0}|set PasswordTextField Secret123|click btnSubmit|wait";

        [Fact]
        public void EachSignUpCheckAlertsOnceThenTheAccountIsMadeAndLogsIn()
        {
            // Clicks Create seven times, each time after fixing one problem, and each click gives
            // an alert. The eighth click, with every field valid, creates the account.
            Do("click CreateAnAccountLabel \"Sign up\"|click btnCreate|alert|set firstNameTextField \"Anna Smith\"|click btnCreate|alert"
                + "|set emailTextField anna@example.com|set passwordTextField weak|click btnCreate|alert"
                + "|set passwordTextField Anna12345|click btnCreate|alert|set passwordTextField Winter2024|click btnCreate|alert"
                + "|set confirmPasswordTextField Winter2024|check checkBoxIsUltraSafe|check checkBoxIsUltrasafeMax|show|click btnCreate|alert"
                + "|set passPhraseTextField \"blue sky\"|click btnCreate|alert|set passPhraseConfirmTextField \"blue sky\"|click btnCreate|wait");
            var output = End();

            var alerts = output.Split('\n').Where(l => l.StartsWith("[alert]")).ToList();
            // Seven alerts that are all different show that each check alerts once.
            Assert.Equal(7, alerts.Count);
            Assert.Equal(7, alerts.Distinct().Count());
            // Ticking UltraSafeMax after UltraSafe leaves UltraSafe off, as the show output
            // reports.
            Assert.Contains("checkbox checkBoxIsUltraSafe \"UltraSafe\": off", output);
            Assert.Contains("[window] \"Create an account\" closed", output);
            Assert.Contains("[window] \"DorbeVex - anna@example.com", output);
            // The service holds the account with the UltraSafeMax type, and the test home's
            // keychain has an entry for it.
            Assert.Equal("UltraSafeMax", Service.Value.Accounts.Get("anna@example.com", "Winter2024", null).SecurityType);
            Assert.Contains("UltraSafeMAX - anna@example.com", File.ReadAllText(Path.Combine(home, "Library", "Keychains", "login.keychain.plist")));
        }

        [Fact]
        public void CancelAndClosingTheSignUpWindowReturnToTheLoginWindow()
        {
            Do("click CreateAnAccountLabel \"Sign up\"|click btnCancel|wait|click CreateAnAccountLabel \"Sign up\"|close|wait|show");
            var output = End();

            // Splitting on the closed line gives one more piece than there are matches. Two
            // matches mean one close by Cancel and one by closing the window.
            Assert.Equal(2, output.Split(new[] { "[window] \"Create an account\" closed" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("=== \"DorbeVex Login\" (key) ===", output);
        }

        [Fact]
        public void ThePinWizardSendsChecksRenewsAnExpiredCodeAndLogsIn()
        {
            Do(string.Format(Login, "pin@example.com") + "|click Logout|wait|" + string.Format(Login, "pin@example.com"));
            // With 0 minutes, the code sent by Send has already expired. The five-digit PIN first
            // gets the format alert, without any check against the service.
            Options.PinMinutes = 0;
            var expired = CodeAfter("MFA security code", () => Do("click Send|wait|show|set Pin 12345|click btnLogin|alert"));
            Options.PinMinutes = 10;
            // Entering the expired code makes the service send a new one, captured as pin. A wrong
            // code and then the right one follow.
            var pin = CodeAfter("MFA security code", () => Do("set Pin " + expired + "|click btnLogin|alert"));
            Do("set Pin " + Other(pin) + "|click btnLogin|alert|set Pin " + pin + "|click btnLogin|wait");
            var output = End();

            // Searches only after the Logout click, so the login window opened at start does not
            // count.
            Assert.Contains("[window] \"DorbeVex Login\" opened", output.Substring(output.IndexOf("> click Logout")));
            Assert.Contains("We have sent a security code to your e-mail address pi***@example.com.", output);
            Assert.Contains("[alert] The security code consists of exactly 6 digits.", output);
            Assert.Contains("[alert] The security code has expired. We have sent you a new one.", output);
            Assert.Contains("[alert] The security code is not valid.", output);
            Assert.Contains("[window] \"DorbeVex Security code\" closed", output);
            Assert.Contains("[window] \"DorbeVex - pin@example.com", output);
        }

        [Fact]
        public void AnAuthenticatorAccountGetsTheTotpPageAndBackReturnsToLogin()
        {
            // The service logs the current code for an authenticator account when the login
            // reaches the TOTP page. Other then gives a wrong one for the alert.
            var code = CodeAfter("Authenticator app of totp@", () => Do(string.Format(Login, "totp@example.com") + "|show"));
            Do("set Pin " + Other(code) + "|click btnLogin|alert|click Back|wait|show");
            var output = End();

            Assert.Contains("label Message: \"Your account is protected by an authenticator app.\"", output);
            Assert.Contains("[alert] The code is not valid. Please enter the code that your authenticator app shows now.", output);
            Assert.Contains("=== \"DorbeVex Login\" (key) ===", output);
        }
    }
}
