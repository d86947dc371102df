/*
 * Member-less data contracts that IClientService uses for changing the easy-backup state, the fast
 * application-user lookup, and resolving URLs and update channels. Each one serializes as an empty
 * element.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.UserAccount
{
    [DataContract]
    public class ChangeEasybackupStateResponse
    {
    }

    [DataContract]
    public class GetApplicationUserInfoFastRequest
    {
    }

    [DataContract]
    public class GetApplicationUserInfoFastResult
    {
    }

    [DataContract]
    public class ResolveUpdateChannelRequest
    {
    }

    [DataContract]
    public class ResolveUpdateChannelUrlResult
    {
    }

    [DataContract]
    public class ResolveUrlRequest
    {
    }

    [DataContract]
    public class ResolveUrlResult
    {
    }
}
