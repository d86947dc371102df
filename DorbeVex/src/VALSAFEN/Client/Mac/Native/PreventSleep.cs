using System;
using System.Diagnostics;
using System.IO;
using Operations.Logger;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// Keeps the computer from sleeping while a backup or recovery runs, until disposed. On a Mac
	/// it holds a "caffeinate -i" assertion tied to this process; where the system has
	/// systemd-inhibit instead, it holds a sleep inhibitor with the reason given.
	/// </summary>
	public sealed class PreventSleep : IDisposable
	{
		static readonly ILog log = System.Context.I.LogManager.GetLog<PreventSleep> ();

		Process blocker;

		public PreventSleep (string reason)
		{
			var pid = Process.GetCurrentProcess ().Id;
			ProcessStartInfo info = null;
			if (File.Exists ("/usr/bin/caffeinate"))
				info = new ProcessStartInfo ("/usr/bin/caffeinate", string.Format ("-i -w {0}", pid));
			else if (File.Exists ("/usr/bin/systemd-inhibit"))
				info = new ProcessStartInfo ("/usr/bin/systemd-inhibit",
					string.Format ("--what=sleep --mode=block --why=\"{0}\" tail --pid={1} -f /dev/null", (reason ?? string.Empty).Replace ("\"", "'"), pid));

			if (info == null) {
				log.Warn ("No way to keep the system awake here: {0}", reason);
				return;
			}

			try {
				info.UseShellExecute = false;
				info.CreateNoWindow = true;
				blocker = Process.Start (info);
				log.Info ("Sleep prevented: {0}", reason);
			} catch (Exception e) {
				log.Warn (e, "Cannot prevent sleep: {0}", reason);
			}
		}

		public void Dispose ()
		{
			var process = blocker;
			blocker = null;
			if (process == null)
				return;

			try {
				if (!process.HasExited)
					process.Kill ();
			} catch (Exception e) {
				log.Warn (e, "Cannot release the sleep assertion");
			} finally {
				process.Dispose ();
			}
		}
	}
}
