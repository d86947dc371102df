using System;
using System.Runtime.InteropServices;
using Mono.Unix;
using Mono.Unix.Native;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// Calls into the C library that the managed framework doesn't offer.
	/// </summary>
	public static class NativeHelper
	{
		const int LOCK_EX = 2;
		const int LOCK_NB = 4;

		[DllImport ("libc", SetLastError = true)]
		static extern int flock (int fd, int operation);

		/// <summary>
		/// Takes an exclusive advisory lock (flock) on the file, creating it when missing, without
		/// waiting. True when this process now holds the lock; false when another process holds
		/// it. The descriptor stays open, so the lock is held until the process ends.
		/// </summary>
		public static bool TakeExclusiveLockOnPath (string path)
		{
			if (string.IsNullOrEmpty (path))
				throw new ArgumentNullException (nameof (path));

			int fd = Syscall.open (path, OpenFlags.O_RDWR | OpenFlags.O_CREAT,
				FilePermissions.S_IRUSR | FilePermissions.S_IWUSR);
			if (fd < 0)
				throw new UnixIOException (Stdlib.GetLastError ());

			if (flock (fd, LOCK_EX | LOCK_NB) != 0) {
				Syscall.close (fd);
				return false;
			}

			return true;
		}
	}
}
