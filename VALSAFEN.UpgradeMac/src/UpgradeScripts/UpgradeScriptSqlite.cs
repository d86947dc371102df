/*
 * Base for the SQLite upgrade steps. Run compares the version stored in config.db with the
 * script's Version and skips the step when that version is already reached. Otherwise it calls the
 * subclass's RunImpl and then records the new version in config.db.
 */
using System;
using VALSAFEN.Client.Core.DB;
using Operations.Logger;

namespace VALSAFEN.UpgradeMac.UpgradeScripts
{
    internal abstract class UpgradeScriptSqlite : UpgradeScript
    {
        protected readonly IDatabase _configDb;
        protected readonly ILog _log;

        public UpgradeScriptSqlite(
            IDatabase configDb,
            ILog log)
        {
            if (configDb == null)
            {
                throw new ArgumentNullException("configDb");
            }

            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            _configDb = configDb;
            _log = log;
        }

        protected abstract void RunImpl();

        protected virtual bool CanRun()
        {
            // System.Version compares component by component. A stored value of 3.5 parses with no
            // build part and ranks below 3.5.0, so the 3.5.0 script would still run.
            return StorageDbVersion() < Version;
        }

        public override void Run()
        {
            if (!CanRun())
            {
                return;
            }

            _log.Debug("Upgrade to version [{0}] started.", Version);
            RunImpl();
            _log.Debug("Upgrade to version [{0}] finished.", Version);
            // This is written only after RunImpl returns, so a failure leaves the old version in
            // config.db and the step runs again next time.
            _configDb.ExecuteNonQuery("UPDATE dbversion SET updated = CURRENT_TIMESTAMP, version = ?", Version.ToString());
        }

        protected Version StorageDbVersion()
        {
            return new Version(_configDb.ExecuteScalar<string>("SELECT version FROM dbversion"));
        }
    }
}
