/*
 * Sends each file event to every subscribed listener that implements the interface the event
 * belongs to. Failures go only to IFileErrorListener, and the other events only to
 * IFileEventListener, so a listener such as BackupStatistics implements both to hear everything.
 * Subscribe and UnsubscribeAll never change a list in place. They build a new list under the lock
 * and swap the field. A raise walks whichever list it read when it began, so a listener added
 * during a raise is first called on the next event.
 */
using System;
using System.Collections.Generic;
using Operations.Logger;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;

namespace VALSAFEN.Client.Core.Engine.Events
{
    /// <summary>
    /// Passes file events to listeners (IFileEventListener, IFileErrorListener or both), held
    /// until UnsubscribeAll. A listener that throws is logged and the others still hear the event.
    /// </summary>
    public class FileEventBroker
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<FileEventBroker>();
        private readonly object sync = new object();
        // Replaced on change, so raising reads a snapshot without the lock.
        private List<object> listeners = new List<object>();

        public void Subscribe(object listener)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            // The Contains check, which compares by Equals, makes a second Subscribe of the same
            // listener do nothing, so it still hears each event once.
            lock (sync)
                if (!listeners.Contains(listener))
                    listeners = new List<object>(listeners) { listener };
        }

        /// <summary>
        /// A raise already in progress finishes on the old list, so its remaining listeners are
        /// still called after this returns.
        /// </summary>
        public void UnsubscribeAll()
        {
            lock (sync)
                listeners = new List<object>();
        }

        public void RaiseSkipped(string path) => Each<IFileEventListener>(l => l.OnSkipped(path));

        public void RaiseHashCalculated(IProtectRecord record) => Each<IFileEventListener>(l => l.OnHashCalculated(record));

        public void RaiseUnchanged(IProtectRecord record) => Each<IFileEventListener>(l => l.OnUnchanged(record));

        public void RaiseProtected(IProtectRecord record) => Each<IFileEventListener>(l => l.OnProtected(record));

        public void RaiseProgress(IProgressItem item) => Each<IFileEventListener>(l => l.OnProgress(item));

        public void RaiseFailed(string path, Exception exception) => Each<IFileErrorListener>(l => l.OnFailed(path, exception));

        private void Each<T>(Action<T> action) where T : class
        {
            // foreach reads the field once, so the loop stays on one list even if Subscribe swaps
            // in another mid-loop.
            foreach (var listener in listeners)
            {
                // A listener of the other interface gives null here and is passed over, not
                // called.
                var typed = listener as T;
                if (typed == null)
                    continue;
                try
                {
                    action(typed);
                }
                catch (Exception e)
                {
                    log.Error(e, "File event listener failed");
                }
            }
        }
    }
}
