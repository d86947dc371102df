/*
 * Holds a file path together with the exception raised for it, both set once in the constructor
 * and exposed read-only.
 */
using System;

namespace VALSAFEN.Client.Mac.UI.MainWindow.Recovery
{
	public class FailedFile
	{
		private readonly string path;
		private readonly Exception exception;

		public FailedFile(string path, Exception exception)
		{
			this.path = path;
			this.exception = exception;
		}

		public string Path {
			get { return path; }
		}

		public Exception Exception {
			get { return exception; }
		}
	}
}
