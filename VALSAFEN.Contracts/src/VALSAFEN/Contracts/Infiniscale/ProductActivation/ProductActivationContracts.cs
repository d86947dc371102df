/*
 * Contracts for the request that registers a product installation for an account and for its
 * member-less result. The request reuses the OsType and OsBits enums of ClientInfo, qualified
 * through the ClientApplication namespace.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.ProductActivation
{
    /// <summary>An installation of a product for an account (its system, operating system and version).</summary>
    [DataContract]
    public class AddProductActivationRequest
    {
        /// <summary>
        /// Nullable, so the entity can be left out and the user name sent alone.
        /// </summary>
        [DataMember] public int? EntityId { get; set; }
        [DataMember] public string UserName { get; set; }
        /// <summary>
        /// Not nullable, so an unset value goes out as Undefined, which is 0.
        /// </summary>
        [DataMember] public ClientApplication.OsType OsType { get; set; }
        /// <summary>
        /// Nullable, unlike in ClientInfo: null leaves the width out of the message. Any value that
        /// is set must be a named member to serialize.
        /// </summary>
        [DataMember] public ClientApplication.OsBits? OsBits { get; set; }
        [DataMember] public string OsEdition { get; set; }
        [DataMember] public string OsVersion { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string ProductVersion { get; set; }
        [DataMember] public string LicenseKey { get; set; }
        [DataMember] public Guid? InstallationId { get; set; }
        [DataMember] public string SystemName { get; set; }
    }

    [DataContract]
    public class AddProductActivationResult
    {
    }
}
