using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.BackupServer.FMS.ProtectService
{
    /// <summary>
    /// The protect service of the file management server. The client calls none of its
    /// operations yet.
    /// </summary>
    [System.ServiceModel.ServiceContract(Namespace = "dorbevex.com")]
    public interface IProtectService
    {
    }
}
