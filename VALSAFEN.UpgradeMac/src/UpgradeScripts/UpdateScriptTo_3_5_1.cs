/*
 * Upgrades protect.db to 3.5.1 in one transaction: it adds a nullable
 * notificationMoveToCloudSentOn timestamp column to ProtectedFiles if the column is absent, and it
 * sets that database's dbversion to 3.5.1. The base class runs it only when config.db's stored
 * version is lower, and stamps config.db afterwards.
 */
using System;
using VALSAFEN.Client.Core.DB;

namespace VALSAFEN.UpgradeMac.UpgradeScripts
{
    internal class UpdateScriptTo_3_5_1 : UpgradeScriptSqlite
    {
        private readonly IDatabase _protectDb;

        public UpdateScriptTo_3_5_1(IDatabase configDb, IDatabase protectDb, Operations.Logger.ILog log)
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
                return new Version(3, 5, 1);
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
                    // The existence check lets the script run again without ALTER TABLE failing on
                    // a duplicate column.
                    if (!_protectDb.ColumnExists("ProtectedFiles", "notificationMoveToCloudSentOn"))
                    {
                        com.CommandText = "ALTER TABLE ProtectedFiles ADD COLUMN notificationMoveToCloudSentOn TIMESTAMP NULL";
                        com.ExecuteNonQuery();
                    }

                    com.CommandText = "UPDATE dbversion SET updated = CURRENT_TIMESTAMP, version = ?";
                    _protectDb.ExecuteNonQuery(com, Version.ToString());
                    // The new column and the version row are committed together here.
                    tx.Commit();
                }
            }
        }
    }
}
