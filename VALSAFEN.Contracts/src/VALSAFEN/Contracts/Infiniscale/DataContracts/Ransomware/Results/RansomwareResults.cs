/*
 * Member-less result contract for reading ransomware settings.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.Ransomware.Results
{
    [DataContract]
    public class GetRansomwareSettingsResult
    {
    }
}
