/*
 * Checks how MFA sign-in states are handled. ThrowIfNotSuccess lets some states pass and raises an
 * MfaAuthException for the rest, and the tests read the state and message on that exception.
 * IsActive counts an account as active only when its status is Active.
 */
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;
using VALSAFEN.Contracts.Infiniscale.UserAccount;
using Xunit;

namespace VALSAFEN.Tests.Web
{
    public class AccountTests
    {
        [Theory]
        [InlineData(MfaAuthStateEnum.Ok)]
        [InlineData(MfaAuthStateEnum.Disabled)]
        [InlineData(MfaAuthStateEnum.NeedPinButOkForBaAuthInPD)]
        public void StatesThatLetTheSignInThroughDoNotThrow(MfaAuthStateEnum state)
        {
            // The test passes when no exception is raised.
            MfaAuthException.ThrowIfNotSuccess(state);
        }

        [Fact]
        public void ADeviceThatNeedsACodeThrowsTheStateTheWizardOpensOn()
        {
            var e = Assert.Throws<MfaAuthException>(() => MfaAuthException.ThrowIfNotSuccess(MfaAuthStateEnum.NeedPin));

            // The login window opens the wizard on MfaPinCodeExpired, which shows the send-code
            // page for AuthenticationRequired; a TOTP account opens on its own page (NeedTotpPin).
            Assert.Equal(MfaAuthStateEnum.MfaPinCodeExpired, e.AuthState);
            Assert.Equal(MfaAuthStateEnum.AuthenticationRequired, e.AuthState);
            // The message is the description of the state that was passed in.
            Assert.Equal(MfaAuthStateEnum.NeedPin.Description(), e.Message);
            Assert.Equal(MfaAuthStateEnum.NeedTotpPin, Assert.Throws<MfaAuthException>(
                () => MfaAuthException.ThrowIfNotSuccess(MfaAuthStateEnum.NeedTotpPin)).AuthState);
            // Unknown is refused as well.
            Assert.Throws<MfaAuthException>(() => MfaAuthException.ThrowIfNotSuccess(MfaAuthStateEnum.Unknown));
        }

        [Fact]
        public void OnlyAnActiveAccountIsActive()
        {
            Assert.True(UserAccountStatus.Active.IsActive());
            // Every other listed status, including Inactive, reports false.
            foreach (var status in new[] { UserAccountStatus.Expired, UserAccountStatus.Locked, UserAccountStatus.Suspended, UserAccountStatus.Cancelled, UserAccountStatus.Inactive })
                Assert.False(status.IsActive());
        }
    }
}
