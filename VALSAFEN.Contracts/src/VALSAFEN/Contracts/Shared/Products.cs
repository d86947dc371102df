/*
 * Product identifiers whose XmlType namespace matches the default data contract namespace, so both
 * serializers give the enum the same name.
 */
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Shared
{
    [DataContract]
    [System.Xml.Serialization.XmlType(Namespace = "http://schemas.datacontract.org/2004/07/VALSAFEN.Contracts.Shared")]
    public enum Products
    {
        /// <summary>
        /// As value 0, this is what an unset field holds.
        /// </summary>
        [EnumMember] Unknown,
        [EnumMember] KrollExchangeRecovery,
        [EnumMember] SkraftDiskImage,
        [EnumMember] Pulse,
        [EnumMember] SkraftDiskImageV5,
        [EnumMember] SqlBackup,
        [EnumMember] ExchangeBackup,
    }
}
