using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DorbeVex.Client.Mac.Logic
{
	/// <summary>
	/// The optional config file "app.config" in the program's working folder, read once at start
	/// before logging exists. Its appSettings hold the debug switch:
	/// &lt;configuration&gt;&lt;appSettings&gt;&lt;add key="DebugMode" value="true"/&gt;&lt;/appSettings&gt;&lt;/configuration&gt;
	/// In debug mode the log configuration is copied into the working folder at DEBUG level.
	/// </summary>
	public class AppConfig
	{
		public const string FileName = "app.config";

		public bool IsDebugMode { get; private set; }

		/// <summary>
		/// A missing file gives the defaults; a file that can't be read gives the defaults and the
		/// error in loadingError, so that the caller logs it once logging is set up.
		/// </summary>
		public static AppConfig LoadConfig (string folder, out Exception loadingError)
		{
			loadingError = null;
			var config = new AppConfig ();
			var path = Path.Combine (folder, FileName);
			if (!File.Exists (path))
				return config;

			try {
				var settings = XDocument.Load (path).Root.Elements ("appSettings").Elements ("add");
				var debugMode = settings.FirstOrDefault (e => (string)e.Attribute ("key") == "DebugMode");
				if (debugMode != null)
					config.IsDebugMode = bool.Parse ((string)debugMode.Attribute ("value"));
			} catch (Exception e) {
				loadingError = e;
			}
			return config;
		}
	}
}
