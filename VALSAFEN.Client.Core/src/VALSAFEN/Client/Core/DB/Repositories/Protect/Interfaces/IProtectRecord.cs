using System;

namespace VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces
{
    /// <summary>One file as protect.db knows it: what it was when it was last backed up.</summary>
    public interface IProtectRecord
    {
        /// <summary>Row id; 0 until the record is saved.</summary>
        long Id { get; }

        /// <summary>The folder holding the file, "/" for the root, no trailing separator otherwise.</summary>
        string FolderPath { get; }

        string FileName { get; }

        string FullPath { get; }

        long Size { get; }

        /// <summary>Last write time (UTC) of the file that was backed up.</summary>
        DateTime Modified { get; }

        /// <summary>Hash of the file's content (SHA-256, hex).</summary>
        string Fingerprint { get; }

        /// <summary>When the file was last uploaded; null for a record not yet protected.</summary>
        DateTime? ProtectedOn { get; }

        /// <summary>When the file was first seen gone from disk; null while it is there.</summary>
        DateTime? DeleteDate { get; }
    }
}
