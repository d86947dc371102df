/*
 * Member-less request and result contracts for reading and saving image-stream settings through
 * the client service. Each one serializes as an empty element of its contract name.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.ImageStream
{
    [DataContract]
    public class GetImageStreamSettingsRequest
    {
    }

    [DataContract]
    public class GetImageStreamSettingsResult
    {
    }

    [DataContract]
    public class SetImageStreamSettingsRequest
    {
    }

    [DataContract]
    public class SetImageStreamSettingsResult
    {
    }
}
