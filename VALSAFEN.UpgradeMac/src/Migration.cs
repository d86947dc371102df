/*
 * Upgrades the SQLite databases in each subfolder of the working folder that holds both protect.db
 * and config.db. For each such folder it opens both databases, gives them to a fixed set of
 * upgrade scripts and runs those scripts in ascending version order. Each script decides from the
 * version stored in config.db whether it has work to do. The first script that throws is logged
 * with its folder and version and then rethrown, which ends the whole migration, including folders
 * not yet visited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Integration.SQLite.Mono;
using VALSAFEN.UpgradeMac.UpgradeScripts;

namespace VALSAFEN.UpgradeMac
{
    public class Migration
    {
        private const string ProtectDbName = "protect.db";
        private const string ConfigDbName = "config.db";

        private static readonly Operations.Logger.ILog _log =
            Context.I.LogManager.GetLog<Migration>();

        private readonly string _appWorkingFolder;

        public Migration(string appWorkingFolder)
        {
            // An empty string is rejected as well, with the same exception type as null.
            if (string.IsNullOrEmpty(appWorkingFolder))
            {
                throw new ArgumentNullException("appWorkingFolder");
            }

            _appWorkingFolder = appWorkingFolder;
        }

        public void Run()
        {
            // A folder missing either database file is skipped without any log entry.
            foreach (string subDir in Directory.GetDirectories(_appWorkingFolder).Where(it => FileExists(it, ProtectDbName) && FileExists(it, ConfigDbName)))
            {
                // OrderBy sets the run order by Version, not by the order GetScripts yields them,
                // so a new script can go anywhere in that list.
                foreach (UpgradeScript script in GetScripts(subDir).OrderBy(it => it.Version))
                {
                    try
                    {
                        script.Run();
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex, "While running upgrade {0} version {1}", subDir, script.Version);
                        throw;
                    }
                }
            }
        }

        private static bool FileExists(string directory, string fileName)
        {
            return File.Exists(Path.Combine(directory, fileName));
        }

        private IEnumerable<UpgradeScript> GetScripts(string directory)
        {
            // The same two database instances are shared by every script of this folder.
            Database configDb = GetDatabase(directory, ConfigDbName);
            Database protectDb = GetDatabase(directory, ProtectDbName);

            yield return new UpdateScriptTo_3_5(configDb, protectDb, _log);
            yield return new UpdateScriptTo_3_5_1(configDb, protectDb, _log);
            yield return new UpdateScriptTo_3_5_2(configDb, protectDb, _log);
        }

        private Database GetDatabase(string directory, string fileName)
        {
            return new Database(new MonoDbAdapter(Path.Combine(directory, fileName), MonoDbAdapter.JournalModes.WAL))
            {
                Log = _log
            };
        }
    }
}
