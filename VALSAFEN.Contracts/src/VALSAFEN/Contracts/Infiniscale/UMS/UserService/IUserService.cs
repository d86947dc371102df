/*
 * Service contract with two operations that encrypt and decrypt a string on the service side. Both
 * operations take a plain string and return a plain string.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.UMS.UserService
{
    /// <summary>The user management service: the service's own string encryption.</summary>
    [System.ServiceModel.ServiceContract(Namespace = "http://www.vendorhost.example/UMS/UserService")]
    public interface IUserService
    {
        [System.ServiceModel.OperationContract]
        string EncryptString(string sourceString);

        [System.ServiceModel.OperationContract]
        string DecryptString(string sourceString);
    }
}
