using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.BackupServer.RDSS
{
    /// <summary>
    /// The parameter list service of a backup server (storage paths and addresses). The client
    /// calls none of its operations yet.
    /// </summary>
    [System.ServiceModel.ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IParamlist
    {
    }

    /// <summary>
    /// The bulk service of a backup server (packaged uploads). The client calls none of its
    /// operations yet.
    /// </summary>
    [System.ServiceModel.ServiceContract(Namespace = "http://www.mirinix.com.au/backup/v2ws/")]
    public interface IBulkWebMethods
    {
    }
}
