/*
 * Lists the applications a sign-in can come from. MfaData holds one as a nullable field, so it may
 * be left out.
 */
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Auth
{
    /// <summary>The application a sign-in comes from.</summary>
    [DataContract]
    public enum AuthApps
    {
        [EnumMember] Unknown,
        [EnumMember] Dashboard,
        [EnumMember] ClientService,
        [EnumMember] PublicApi,
        [EnumMember] BackupServer,
        [EnumMember] Desktop,
    }
}
