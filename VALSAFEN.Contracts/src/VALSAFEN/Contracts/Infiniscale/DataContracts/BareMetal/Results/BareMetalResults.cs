/*
 * Member-less result contracts for reading and saving bare-metal settings through the client
 * service.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.BareMetal.Results
{
    [DataContract]
    public class GetBareMetalSettingsResult
    {
    }

    [DataContract]
    public class SetBareMetalSettingsResult
    {
    }
}
