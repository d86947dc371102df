using System;
using System.Collections.Generic;
using Operations.Logger;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;

namespace VALSAFEN.Client.Core.Engine.Events
{
    /// <summary>
    /// Passes the file events of a run to its listeners. A listener may implement
    /// <see cref="IFileEventListener"/>, <see cref="IFileErrorListener"/> or both. The broker holds
    /// them until <see cref="UnsubscribeAll"/>. A listener that throws is logged and the others
    /// still hear the event.
    /// </summary>
    public class FileEventBroker
    {
        private static readonly ILog log = Context.I.LogManager.GetLog<FileEventBroker>();
        private readonly object sync = new object();
        private List<IFileEventListener> fileListeners = new List<IFileEventListener>();
        private List<IFileErrorListener> errorListeners = new List<IFileErrorListener>();

        public void Subscribe(object listener)
        {
            if (listener == null)
                throw new ArgumentNullException(nameof(listener));

            lock (sync)
            {
                // Copies on write, so raising never holds the lock while listeners run.
                var fileListener = listener as IFileEventListener;
                if (fileListener != null && !fileListeners.Contains(fileListener))
                    fileListeners = new List<IFileEventListener>(fileListeners) { fileListener };

                var errorListener = listener as IFileErrorListener;
                if (errorListener != null && !errorListeners.Contains(errorListener))
                    errorListeners = new List<IFileErrorListener>(errorListeners) { errorListener };
            }
        }

        public void Unsubscribe(object listener)
        {
            lock (sync)
            {
                fileListeners = fileListeners.FindAll(l => !ReferenceEquals(l, listener));
                errorListeners = errorListeners.FindAll(l => !ReferenceEquals(l, listener));
            }
        }

        public void UnsubscribeAll()
        {
            lock (sync)
            {
                fileListeners = new List<IFileEventListener>();
                errorListeners = new List<IFileErrorListener>();
            }
        }

        public void RaiseSkipped(string path) => Each(l => l.OnSkipped(path));

        public void RaiseHashCalculated(IProtectRecord record) => Each(l => l.OnHashCalculated(record));

        public void RaiseUnchanged(IProtectRecord record) => Each(l => l.OnUnchanged(record));

        public void RaiseProtected(IProtectRecord record) => Each(l => l.OnProtected(record));

        public void RaiseProgress(IProgressItem item) => Each(l => l.OnProgress(item));

        public void RaiseFailed(string path, Exception exception)
        {
            foreach (var listener in errorListeners)
            {
                try
                {
                    listener.OnFailed(path, exception);
                }
                catch (Exception e)
                {
                    log.Error(e, "Error listener failed");
                }
            }
        }

        private void Each(Action<IFileEventListener> action)
        {
            foreach (var listener in fileListeners)
            {
                try
                {
                    action(listener);
                }
                catch (Exception e)
                {
                    log.Error(e, "File event listener failed");
                }
            }
        }
    }
}
