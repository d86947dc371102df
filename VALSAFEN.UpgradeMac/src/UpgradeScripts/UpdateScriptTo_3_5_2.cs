/*
 * Upgrades protect.db to 3.5.2. In one transaction it creates the Config table, with a required
 * timestamp column and a required integer column, and sets protect.db's dbversion to 3.5.2.
 */
using System;
using VALSAFEN.Client.Core.DB;

namespace VALSAFEN.UpgradeMac.UpgradeScripts
{
    internal class UpdateScriptTo_3_5_2 : UpgradeScriptSqlite
    {
        private readonly IDatabase _protectDb;

        public UpdateScriptTo_3_5_2(IDatabase configDb, IDatabase protectDb, Operations.Logger.ILog log)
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
                return new Version(3, 5, 2);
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
                    // IF NOT EXISTS keeps a rerun from failing when the table already exists. The
                    // table starts empty, and because both columns are NOT NULL, any later insert
                    // must supply both values.
                    com.CommandText = "CREATE TABLE IF NOT EXISTS Config (cloudDeletedLastDate TIMESTAMP NOT NULL, cloudDeletedLastId INTEGER NOT NULL)";
                    com.ExecuteNonQuery();

                    com.CommandText = "UPDATE dbversion SET updated = CURRENT_TIMESTAMP, version = ?";
                    _protectDb.ExecuteNonQuery(com, Version.ToString());
                    tx.Commit();
                }
            }
        }
    }
}
