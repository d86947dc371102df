/*
 * Member-less result contracts matching the backup-set get, set and deep-delete requests of the
 * client service.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.DataContracts.BackupSet.Results
{
    [DataContract]
    public class GetBackupSetResult
    {
    }

    [DataContract]
    public class SetBackupSetResult
    {
    }

    [DataContract]
    public class DeleteBackupSetResult
    {
    }
}
