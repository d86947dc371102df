/*
 * Member-less request contract for reading ransomware settings.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Ransomware.Requests
{
    [DataContract]
    public class GetRansomwareSettingsRequest
    {
    }
}
