/*
 * Defines an exception whose message is a localized notice that the system went to sleep and the
 * backup was terminated. Also holds a migration's working directory, bundle id and bundle path,
 * which the constructor rejects if null and which cannot change afterward.
 */
using System;
using System.IO;
using VALSAFEN.Client.Mac.Properties;

namespace VALSAFEN.Client.Mac
{
	public class AbortOnSleepException : Exception
	{
		public AbortOnSleepException()
			: base(Resources.System_switched_to_sleep_mode__backup_terminated)
		{
		}
	}

	public class MigrationApplicationInfo
	{
		private string workingDir;
		private string bundleId;
		private string bundlePath;

		public MigrationApplicationInfo(string workingDir, string bundleId, string bundlePath)
		{
			if (workingDir == null) throw new ArgumentNullException("workingDir");
			if (bundleId == null) throw new ArgumentNullException("bundleId");
			if (bundlePath == null) throw new ArgumentNullException("bundlePath");

			this.workingDir = workingDir;
			this.bundleId = bundleId;
			this.bundlePath = bundlePath;
		}

		public string WorkingDir
		{
			get { return workingDir; }
		}

		public string BundleId
		{
			get { return this.bundleId; }
		}

		public string BundlePath
		{
			get { return this.bundlePath; }
		}

		/// <summary>
		/// Path.Combine returns component alone when it is a rooted path, so WorkingDir is then
		/// ignored.
		/// </summary>
		public string CombineWorkingDirPath(string component)
		{
			return Path.Combine(WorkingDir, component);
		}
	}
}
