/*
 * Member-less request contracts for reading and saving bare-metal settings through the client
 * service.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.BareMetal.Requests
{
    [DataContract]
    public class GetBareMetalSettingsRequest
    {
    }

    [DataContract]
    public class SetBareMetalSettingsRequest
    {
    }
}
