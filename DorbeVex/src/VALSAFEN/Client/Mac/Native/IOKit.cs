using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// The machine's hardware UUID, which the service uses as the installation id. On a Mac it is
	/// the platform expert's IOPlatformUUID (read with ioreg); elsewhere the system's machine-id.
	/// </summary>
	public static class IOKit
	{
		static readonly Lazy<Guid> hardwareUuid = new Lazy<Guid> (ReadHardwareUUID);

		public static Guid GetHardwareUUID ()
		{
			return hardwareUuid.Value;
		}

		static Guid ReadHardwareUUID ()
		{
			const string ioreg = "/usr/sbin/ioreg";
			if (File.Exists (ioreg)) {
				var output = Run (ioreg, "-rd1 -c IOPlatformExpertDevice");
				var match = Regex.Match (output ?? string.Empty, "\"IOPlatformUUID\"\\s*=\\s*\"([0-9A-Fa-f-]{36})\"");
				if (match.Success)
					return new Guid (match.Groups [1].Value);
			}

			foreach (var path in new [] { "/etc/machine-id", "/var/lib/dbus/machine-id" }) {
				if (File.Exists (path)) {
					var id = File.ReadAllText (path).Trim ();
					Guid guid;
					if (Guid.TryParseExact (id, "N", out guid))
						return guid;
				}
			}

			throw new InvalidOperationException ("The hardware UUID of this machine cannot be read.");
		}

		static string Run (string fileName, string arguments)
		{
			var info = new ProcessStartInfo (fileName, arguments) {
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true
			};
			using (var process = Process.Start (info)) {
				var output = process.StandardOutput.ReadToEnd ();
				process.WaitForExit ();
				return output;
			}
		}
	}
}
