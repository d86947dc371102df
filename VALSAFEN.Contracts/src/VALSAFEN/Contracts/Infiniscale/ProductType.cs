/*
 * Product line of an account, reported in AccountInfo. The XmlType attribute gives XmlSerializer
 * the same namespace that data contract serialization uses by default for this CLR namespace.
 */
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale
{
    [DataContract]
    [System.Xml.Serialization.XmlType(Namespace = "http://schemas.datacontract.org/2004/07/VALSAFEN.Contracts.Infiniscale")]
    public enum ProductType
    {
        [EnumMember] Consumer,
        [EnumMember] Business,
        [EnumMember] Soho,
    }
}
