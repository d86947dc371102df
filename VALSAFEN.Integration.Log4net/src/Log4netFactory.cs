/*
 * Publishes the entry assembly's name and version and the user and machine application-data
 * folders as log4net global properties, then configures log4net from a log4net.config file. By
 * default the file sits beside this assembly. In debug mode with a folder given, a copy in that
 * folder is used instead; it is created on first use with ERROR level values switched to DEBUG.
 * Any failure falls back to the default file.
 */
using System;
using System.IO;
using System.Reflection;
using Operations.Logger;

namespace VALSAFEN.Integration.Log4net
{
    public class Log4netFactory : LoggerFactoryBase
    {
        private bool _debugMode;

        private string _pathToFolderForConfigFile;

        public Log4netFactory(bool debugMode, string pathToFolderForConfigFile)
        {
            this._debugMode = debugMode;
            this._pathToFolderForConfigFile = pathToFolderForConfigFile;
        }

        /// <summary>
        /// Reads and writes log4net's process-wide GlobalContext properties, so a configuration can
        /// refer to keys such as AssemblyName.
        /// </summary>
        public object this[string log4netGlobalContextProperty]
        {
            get { return log4net.GlobalContext.Properties[log4netGlobalContextProperty]; }
            set { log4net.GlobalContext.Properties[log4netGlobalContextProperty] = value; }
        }

        public override void Init()
        {
            // GetEntryAssembly returns null when called from unmanaged code, hence the fallback to
            // the calling assembly.
            AssemblyName assemblyName =
                (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName();
            // Set before any ConfigureAndWatch call below, so the properties exist when the
            // configuration is read.
            this["AssemblyName"] = assemblyName.Name;
            this["AssemblyVersion"] = assemblyName.Version.ToString(3);
            this["AppData"] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            this["LocalAppData"] = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            this["CommonAppData"] = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // Uses the executing (this integration) assembly's folder, not the entry assembly's.
            FileInfo defaultLog4netConfigurationFile =
                new FileInfo(Path.Combine(Path.GetDirectoryName(
                              Assembly.GetExecutingAssembly().Location), "log4net.config"));

            try
            {
                if (this._debugMode && !string.IsNullOrEmpty(_pathToFolderForConfigFile))
                {
                    FileInfo debugLog4netConfigurationFile =
                        new FileInfo(Path.Combine(this._pathToFolderForConfigFile, "log4net.config"));

                    // An existing debug file is left as it is, so edits made to it persist; it is
                    // copied only once.
                    if (!debugLog4netConfigurationFile.Exists)
                    {
                        using (StreamReader sr = defaultLog4netConfigurationFile.OpenText())
                        {
                            using (StreamWriter sw = debugLog4netConfigurationFile.CreateText())
                            {
                                // Plain text replacement: only the exact text value="ERROR"
                                // changes, so <level value="ERROR" /> becomes DEBUG while WARN or
                                // INFO values stay.
                                string configText = sr.ReadToEnd().Replace("value=\"ERROR\"", "value=\"DEBUG\"");
                                sw.Write(configText);
                            }
                        }
                    }

                    log4net.Config.XmlConfigurator.ConfigureAndWatch(debugLog4netConfigurationFile);
                }
                else
                {
                    log4net.Config.XmlConfigurator.ConfigureAndWatch(defaultLog4netConfigurationFile);
                }
            }
            catch
            {
                // Reached when copying fails (for example, an unreadable default file or an
                // unwritable folder) or when configuring from the debug file throws.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(defaultLog4netConfigurationFile);
            }
        }

        protected override ILog CreateLogger(string name)
        {
            return new Log4netLogger(name, this.NDC);
        }

        protected override ILog CreateFileLogger(string name)
        {
            // Ignores the name and always returns a new NullLogger.
            return new NullLogger();
        }
    }
}
