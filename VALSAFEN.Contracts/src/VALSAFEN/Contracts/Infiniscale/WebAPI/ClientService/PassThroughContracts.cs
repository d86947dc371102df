/*
 * Data contracts for client-service calls whose request and result classes declare no members,
 * plus two sort enums and a generic key/value pair. A [DataContract] class with no [DataMember]
 * serializes as an empty element, and DataContractSerializer skips any members an incoming message
 * adds. FileInfo, SystemInfo and FileVersion share their names with types in the SOAP reference
 * namespace, but they are separate, empty types here.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService
{
    [DataContract]
    public class CreateAccountRequest
    {
    }

    [DataContract]
    public class CreateAccountResult
    {
    }

    [DataContract]
    public class CreateAndSendResetPasswordLinkRequest
    {
    }

    [DataContract]
    public class CreateAndSendResetPasswordLinkResult
    {
    }

    [DataContract]
    public class ResetPasswordRequest
    {
    }

    [DataContract]
    public class ResetPasswordResult
    {
    }

    [DataContract]
    public class GetAccountInfoFastRequest
    {
    }

    [DataContract]
    public class GetAccountInfoFastResult
    {
    }

    [DataContract]
    public class GetAccountLicensesRequest
    {
    }

    [DataContract]
    public class GetAccountLicensesResult
    {
    }

    [DataContract]
    public class GetAdfsBackupAccountRequest
    {
    }

    [DataContract]
    public class GetAdfsBackupAccountResult
    {
    }

    [DataContract]
    public class GetBackupAccountSettingsRequest
    {
    }

    [DataContract]
    public class GetBackupAccountSettingsResult
    {
    }

    [DataContract]
    public class GetTrialPlanByCTCRequest
    {
    }

    [DataContract]
    public class GetTrialPlanByCTCResult
    {
    }

    [DataContract]
    public class GetAccountStorageConfigurationRequest
    {
    }

    [DataContract]
    public class GetAccountStorageConfigurationResult
    {
    }

    [DataContract]
    public class ChangeEasybackupStateRequest
    {
    }

    [DataContract]
    public class GetAccountPasswordAsAdminRequest
    {
    }

    [DataContract]
    public class GetAccountPasswordAsAdminResult
    {
    }

    [DataContract]
    public class MonitoredEntitiesValidationRequest
    {
    }

    [DataContract]
    public class MonitoredEntitiesValidationResponse
    {
    }

    /// <summary>
    /// This type shares its name with System.IO.FileInfo, so code that imports both namespaces must
    /// qualify it.
    /// </summary>
    [DataContract]
    public class FileInfo
    {
    }

    [DataContract]
    public class SystemInfo
    {
    }

    [DataContract]
    public class FileVersion
    {
    }

    /// <summary>
    /// [EnumMember] puts each member's name on the wire, so renaming a value changes the contract.
    /// The implicit numbering gives Name 0, Size 1 and BackupDate 2.
    /// </summary>
    [DataContract]
    public enum SortField
    {
        [EnumMember] Name,
        [EnumMember] Size,
        [EnumMember] BackupDate,
    }

    [DataContract]
    public enum SortDirection
    {
        [EnumMember] Ascending,
        [EnumMember] Descending,
    }

    /// <summary>
    /// The name template fills in the contract names of TKey and TValue. For example, string and
    /// int give KeyValuePairOfstringint.
    /// </summary>
    [DataContract(Name = "KeyValuePairOf{0}{1}")]
    public class KeyValuePair<TKey, TValue>
    {
        [DataMember] public TKey Key { get; set; }
        [DataMember] public TValue Value { get; set; }
    }
}
