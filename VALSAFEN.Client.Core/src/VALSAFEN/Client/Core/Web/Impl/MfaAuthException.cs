using System;
using VALSAFEN.Contracts.Infiniscale;
using VALSAFEN.Contracts.Infiniscale.DataContracts.Mfa;

namespace VALSAFEN.Client.Core.Web.Impl
{
    /// <summary>The multi-factor check did not let the sign-in through; AuthState tells why.</summary>
    public class MfaAuthException : Exception
    {
        public MfaAuthException(string message, MfaAuthStateEnum authState)
            : base(message)
        {
            AuthState = authState;
        }

        public MfaAuthStateEnum AuthState { get; }

        /// <summary>Throws, with the state's description, unless the state lets the sign-in go on.</summary>
        public static void ThrowIfNotSuccess(MfaAuthStateEnum state)
        {
            if (!state.IsSuccess())
            {
                throw new MfaAuthException(state.Description(), state);
            }
        }
    }
}
