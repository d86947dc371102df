using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Options;

namespace VALSAFEN.Client.Mac
{
	/// <summary>
	/// The program's command line. The launchd job starts a scheduled run as
	/// "--scheduled --userName NAME"; the server options point the program at other hosts than the
	/// live ones (for example a stand-in on 127.0.0.1).
	/// </summary>
	public class AppArguments
	{
		public AppArguments ()
		{
			SSL = true;
		}

		/// <summary>Environment name (qa, stage, dev) put into the host names; null for live.</summary>
		public string Environment { get; private set; }

		public string InfiniscaleServer { get; private set; }

		public string BackupServer { get; private set; }

		public string UploadServer { get; private set; }

		public string CentralMngmtServer { get; private set; }

		public string EmailServer { get; private set; }

		/// <summary>Uploads go over TLS; on by default, "--ssl-" turns it off.</summary>
		public bool SSL { get; private set; }

		public bool Scheduled { get; private set; }

		public string UserName { get; private set; }

		public bool ShowLocalizedString { get; private set; }

		public bool RandomizeDeviceId { get; private set; }

		static OptionSet CreateOptions (AppArguments a)
		{
			return new OptionSet {
				{ "environment=", "the service {ENVIRONMENT} (qa, stage, dev); live when not given", v => a.Environment = v },
				{ "infiniscaleServer=", "the account service {URL}", v => a.InfiniscaleServer = v },
				{ "backupServer=", "the backup server {HOST}, instead of the one the account names", v => a.BackupServer = v },
				{ "uploadServer=", "the upload server {HOST}, instead of the one the account names", v => a.UploadServer = v },
				{ "centralMngmtServer=", "the central management {URL}", v => a.CentralMngmtServer = v },
				{ "emailServer=", "the e-mail report relay {URL}", v => a.EmailServer = v },
				{ "ssl", "upload over TLS (default); --ssl- uploads over plain HTTP", v => a.SSL = v != null },
				{ "scheduled", "started by the schedule: back up with no window and quit", v => a.Scheduled = v != null },
				{ "userName=", "the {USER} whose scheduled backup runs", v => a.UserName = v },
				{ "showLocalizedString", "mark texts that come from the resources", v => a.ShowLocalizedString = v != null },
				{ "randomizeDeviceId", "report a new device id on every call", v => a.RandomizeDeviceId = v != null },
			};
		}

		/// <summary>
		/// Throws OptionException for an unknown option or a missing value. The "-psn_..." argument
		/// that the Finder adds is ignored.
		/// </summary>
		public static AppArguments Parse (string[] args)
		{
			var result = new AppArguments ();
			List<string> extra = CreateOptions (result).Parse (args ?? new string[0]);
			var unknown = extra.Where (x => !x.StartsWith ("-psn_", StringComparison.Ordinal)).ToList ();
			if (unknown.Count > 0)
				throw new OptionException (string.Format ("Unknown argument(s): {0}", string.Join (" ", unknown)), unknown [0]);

			return result;
		}

		/// <summary>
		/// Writes the usage text; lines are wrapped at maxWidth columns (at least 80).
		/// </summary>
		public static void PrintUsage (string appName, TextWriter writer, int maxWidth)
		{
			var options = CreateOptions (new AppArguments ());
			writer.WriteLine ("Usage: {0} [OPTIONS]", appName);
			writer.WriteLine ();
			var text = new StringWriter ();
			options.WriteOptionDescriptions (text);
			foreach (var line in text.ToString ().Split (new[] { System.Environment.NewLine }, StringSplitOptions.None)) {
				var rest = line;
				int width = Math.Max (80, maxWidth);
				while (rest.Length > width) {
					writer.WriteLine (rest.Substring (0, width));
					rest = new string (' ', 6) + rest.Substring (width);
				}
				writer.WriteLine (rest);
			}
		}
	}
}
