/*
 * Upgrades protect.db to 3.5.0 in one transaction: it adds three nullable timestamp columns to
 * ProtectedFiles and records 3.5.0 in that database's dbversion table. It is reached only through
 * the base class's Run, which first checks the version stored in config.db and afterwards records
 * the new version there.
 */
using System;
using VALSAFEN.Client.Core.DB;

namespace VALSAFEN.UpgradeMac.UpgradeScripts
{
    internal class UpdateScriptTo_3_5 : UpgradeScriptSqlite
    {
        private readonly IDatabase _protectDb;

        public UpdateScriptTo_3_5(IDatabase configDb, IDatabase protectDb, Operations.Logger.ILog log)
            : base(configDb, log)
        {
            if (protectDb == null)
            {
                throw new ArgumentNullException("protectDb");
            }

            _protectDb = protectDb;
        }

        public override Version Version
        {
            get
            {
                return new Version(3, 5, 0);
            }
        }

        protected override void RunImpl()
        {
            using (var con = _protectDb.NewConnection())
            using (var com = con.CreateCommand())
            {
                con.Open();
                using (var tx = con.BeginTransaction())
                {
                    // Each column is added only when it is missing, so a database that already has
                    // some of them gets only the rest and a rerun does not fail on a duplicate
                    // column.
                    if (!_protectDb.ColumnExists("ProtectedFiles", "deleteDate"))
                    {
                        com.CommandText = "ALTER TABLE ProtectedFiles ADD COLUMN deleteDate TIMESTAMP NULL";
                        com.ExecuteNonQuery();
                    }

                    if (!_protectDb.ColumnExists("ProtectedFiles", "notificationDeletedSentOn"))
                    {
                        com.CommandText = "ALTER TABLE ProtectedFiles ADD COLUMN notificationDeletedSentOn TIMESTAMP NULL";
                        com.ExecuteNonQuery();
                    }

                    if (!_protectDb.ColumnExists("ProtectedFiles", "notificationUnchangedSentOn"))
                    {
                        com.CommandText = "ALTER TABLE ProtectedFiles ADD COLUMN notificationUnchangedSentOn TIMESTAMP NULL";
                        com.ExecuteNonQuery();
                    }

                    // This stamps protect.db. The base class writes the same value, 3.5.0 for this
                    // script, into config.db after this method returns.
                    com.CommandText = "UPDATE dbversion SET updated = CURRENT_TIMESTAMP, version = ?";
                    _protectDb.ExecuteNonQuery(com, Version.ToString());
                    tx.Commit();
                }
            }
        }
    }
}
