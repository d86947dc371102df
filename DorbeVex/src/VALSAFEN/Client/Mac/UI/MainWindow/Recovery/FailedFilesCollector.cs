using System;
using System.Collections.Generic;
using VALSAFEN.Client.Core.Recovery.Queue;

namespace VALSAFEN.Client.Mac.UI.MainWindow.Recovery
{
	/// <summary>
	/// Collects the files that recover operations failed on since it was made, and tells the whole
	/// list each time one is added.
	/// </summary>
	public class FailedFilesCollector
	{
		readonly List<FailedFile> files = new List<FailedFile> ();

		public FailedFilesCollector ()
		{
			BaseRecoverOperation.FileFailed += OnFileFailed;
		}

		public event Action<FailedFilesCollector, FailedFile[]> FailedFilesChanged;

		void OnFileFailed (string path, Exception exception)
		{
			FailedFile[] all;
			lock (files) {
				files.Add (new FailedFile (path, exception));
				all = files.ToArray ();
			}
			FailedFilesChanged?.Invoke (this, all);
		}
	}
}
