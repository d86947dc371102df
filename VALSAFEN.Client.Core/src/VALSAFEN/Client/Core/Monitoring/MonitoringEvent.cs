using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Client.Core.Monitoring
{
    public enum MonitoringEventKind
    {
        BackupStarted,
        BackupFinished,
        /// <summary>The schedule was turned on or off (IsScheduled).</summary>
        BackupConfigured
    }

    public enum BackupResultStatus
    {
        Succeeded,
        /// <summary>Some files could not be backed up.</summary>
        CompletedWithErrors,
        Failed,
        Cancelled
    }

    /// <summary>A report to the central management server; the figures are those of a finished run.</summary>
    [DataContract(Namespace = "urn:valsafen:monitoring")]
    public class MonitoringEvent
    {
        [DataMember] public MonitoringEventKind Kind { get; set; }
        [DataMember] public string Login { get; set; }
        [DataMember] public string AuthToken { get; set; }
        /// <summary>Ties the start and the end of one run.</summary>
        [DataMember] public Guid SessionId { get; set; }
        [DataMember] public DateTime TimeUtc { get; set; }
        [DataMember] public bool IsScheduled { get; set; }
        [DataMember] public Guid InstallationId { get; set; }
        [DataMember] public string ComputerName { get; set; }
        [DataMember] public string OperatingSystem { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string ProductVersion { get; set; }
        [DataMember] public BackupResultStatus? Status { get; set; }
        [DataMember] public DateTime? StartTimeUtc { get; set; }
        [DataMember] public DateTime? EndTimeUtc { get; set; }
        [DataMember] public int TransferredCount { get; set; }
        [DataMember] public long TransferredSize { get; set; }
        [DataMember] public long TransferredUncompressedSize { get; set; }
        [DataMember] public int UnchangedCount { get; set; }
        [DataMember] public int SkippedCount { get; set; }
        [DataMember] public int FailedCount { get; set; }
        [DataMember] public int RemovedCount { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
    }
}
