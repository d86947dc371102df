using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;

namespace VALSAFEN.Client.Core.Engine.Events
{
    /// <summary>
    /// Hears what happens to each file of a run. Calls come from the engine's worker threads.
    /// </summary>
    public interface IFileEventListener
    {
        /// <summary>The filter left the entry out.</summary>
        void OnSkipped(string path);

        /// <summary>The file was read and its hash is in the record (not yet saved).</summary>
        void OnHashCalculated(IProtectRecord record);

        /// <summary>Size, date and hash match protect.db: nothing is sent.</summary>
        void OnUnchanged(IProtectRecord record);

        /// <summary>The file was uploaded, registered with the service and recorded.</summary>
        void OnProtected(IProtectRecord record);

        void OnProgress(IProgressItem item);
    }

    public interface IFileErrorListener
    {
        /// <summary>The file could not be backed up; the run goes on with the others.</summary>
        void OnFailed(string path, System.Exception exception);
    }
}
