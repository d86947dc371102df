/*
 * Member-less request contracts for reading, saving and deep-deleting a backup set through the
 * client service.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.BackupSet.Requests
{
    [DataContract]
    public class GetBackupSetRequest
    {
    }

    [DataContract]
    public class SetBackupSetRequest
    {
    }

    [DataContract]
    public class DeleteBackupSetRequest
    {
    }
}
