/*
 * Empty data contracts for the application-user call; with no members, each serializes as an empty
 * element.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.ApplicationUser
{
    [DataContract]
    public class GetApplicationUserResponse
    {
    }

    [DataContract]
    public class GetAppUserAdditionalParameters
    {
    }
}
