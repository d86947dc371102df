/*
 * Member-less data contracts for assigning and reading a backup policy; whatever the service sends
 * inside them binds to nothing.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.BackupPolicy
{
    [DataContract]
    public class AssignPolicyRequest
    {
    }

    [DataContract]
    public class AssignPolicyResult
    {
    }

    [DataContract]
    public class GetBackupPolicyResponse
    {
    }
}
