using System;
using Mono.Unix.Native;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// Facts about the machine from the kernel.
	/// </summary>
	public static class Sysctl
	{
		/// <summary>
		/// Whether the kernel runs on a 64-bit processor (machine x86_64, arm64, aarch64...).
		/// </summary>
		public static bool Is64BitOs ()
		{
			Utsname name;
			if (Syscall.uname (out name) == 0 && !string.IsNullOrEmpty (name.machine))
				return name.machine.Contains ("64");

			return Environment.Is64BitOperatingSystem;
		}
	}
}
