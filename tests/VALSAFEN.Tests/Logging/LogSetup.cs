using System;
using System.IO;
using System.Linq;
using log4net.Appender;
using VALSAFEN.Integration.Log4net;
using Xunit;

namespace VALSAFEN.Tests.Logging
{
    /// <summary>
    /// Sets up the application's logging once per test run, as ThisApp does, in debug mode with a
    /// fresh working folder; log files go under a temporary LocalAppData.
    /// </summary>
    public static class LogSetup
    {
        private static readonly Lazy<string> Folder = new Lazy<string>(() =>
        {
            var root = Path.Combine(Path.GetTempPath(), "valsafen-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "local"));
            Context.I.LogManager.Setup(new Log4netFactory(true, root));
            return root;
        });

        public static string WorkingFolder => Folder.Value;

        public static string LogFile => log4net.LogManager.GetRepository(typeof(Log4netLogger).Assembly)
            .GetAppenders().OfType<FileAppender>().Single().File;
    }

    [CollectionDefinition("Logging")]
    public class LoggingCollection { }
}
