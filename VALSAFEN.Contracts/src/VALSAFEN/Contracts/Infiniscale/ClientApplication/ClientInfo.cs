/*
 * Describes the signing-in installation as a data contract that travels inside
 * GetAccountInfoRequest, together with the two enums it uses for the operating system. Every
 * property is a serialized data member with a public setter, and nothing here checks or fills
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.ClientApplication
{
    /// <summary>The installation that signs in: system, operating system and product.</summary>
    [DataContract]
    public class ClientInfo
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string ClrVersion { get; set; }
        [DataMember] public int EntityID { get; set; }
        [DataMember] public string InstallationDir { get; set; }
        [DataMember] public string SystemName { get; set; }
        /// <summary>
        /// A Guid left unset is sent as Guid.Empty.
        /// </summary>
        [DataMember] public Guid InstallationId { get; set; }
        [DataMember] public string IpAddress { get; set; }
        [DataMember] public string OperatingSystem { get; set; }
        [DataMember] public string OsCulture { get; set; }
        [DataMember] public string OsServicePack { get; set; }
        [DataMember] public string OsVersion { get; set; }
        [DataMember] public long OsWinProductType { get; set; }
        [DataMember] public long OsWinSuiteMask { get; set; }
        [DataMember] public string PowerShellVersion { get; set; }
        [DataMember] public int ProductBuildForEntityId { get; set; }
        [DataMember] public string ProductBuildType { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string ProductVersion { get; set; }
        /// <summary>
        /// The default value of this property is 0, and no OsBits member has that value. Data
        /// contract serialization writes enum values by member name, so the property must be set to
        /// a member before the object is serialized.
        /// </summary>
        [DataMember] public OsBits OsBits { get; set; }
        [DataMember] public OsType OsType { get; set; }
        [DataMember] public string ApplicationVersion { get; set; }
    }

    /// <summary>
    /// The numbers equal the bit width, 32 or 64. Undefined is 65 so it cannot collide with either.
    /// On the wire only the member names appear, so these numbers matter only when the value is
    /// cast in code.
    /// </summary>
    [DataContract]
    public enum OsBits
    {
        [EnumMember] x32 = 32,
        [EnumMember] x64 = 64,
        [EnumMember] Undefined = 65,
    }

    /// <summary>
    /// Undefined is 0, so a ClientInfo whose OsType is never set reports Undefined.
    /// </summary>
    [DataContract]
    public enum OsType
    {
        [EnumMember] Undefined,
        [EnumMember] Windows,
        [EnumMember] Mac,
        [EnumMember] iPhone,
        [EnumMember] Blackberry,
        [EnumMember] Android,
        [EnumMember] WindowsPhone,
        [EnumMember] Unix,
    }
}
