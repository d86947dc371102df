/*
 * Builds fake profile folders under one root and runs Migration over them. Profile creates a
 * config.db and a protect.db at a chosen schema version, and Version reads back each database's
 * "version updated" pair. One test checks which profiles get upgraded. The other breaks a database
 * so that a step fails, and checks that no version number moves.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Client.Core.DB.Schemas;
using VALSAFEN.Tests.Database;
using VALSAFEN.UpgradeMac;
using Xunit;

namespace VALSAFEN.Tests.Upgrade
{
    public class MigrationTests
    {
        /// <summary>
        /// Leaving out config or protect gives an incomplete profile, which the migration has to
        /// skip.
        /// </summary>
        private static string Profile(string root, string name, string version, bool config = true, bool protect = true)
        {
            var folder = Path.Combine(root, name);
            Directory.CreateDirectory(folder);
            if (config)
                new DbSchemaConfig().Generate(DatabaseTests.Open(folder, "config.db"), new Version(version));
            if (protect)
                new DbSchemaProtect().Generate(DatabaseTests.Open(folder, "protect.db"), new Version(version));
            return folder;
        }

        private static string Version(string folder, string file)
        {
            // SQLite joins the version and the update stamp with a space, which is why the asserts
            // test a "3.5.2 " prefix.
            return DatabaseTests.Open(folder, file).ExecuteScalar<string>("SELECT version || ' ' || updated FROM dbversion");
        }

        [Fact]
        public void RunUpgradesOlderProfilesSkipsIncompleteOnesAndLeavesCurrentOne()
        {
            var root = DatabaseTests.NewFolder();
            var v34 = Profile(root, "old", "3.4");
            var v351 = Profile(root, "newer", "3.5.1");
            var current = Profile(root, "current", "3.5.2");
            var noProtect = Profile(root, "half", "3.4", protect: false);
            // A fixed update stamp on the current profile shows whether the run touched it at all.
            DatabaseTests.Open(current, "config.db").ExecuteNonQuery("UPDATE dbversion SET updated = '2000-01-01'");

            new Migration(root).Run();

            // The 3.4 and 3.5.1 profiles both reach 3.5.2 in both databases and gain the new
            // ProtectedFiles columns and a Config table.
            foreach (var folder in new[] { v34, v351 })
            {
                Assert.StartsWith("3.5.2 ", Version(folder, "config.db"));
                Assert.StartsWith("3.5.2 ", Version(folder, "protect.db"));
                var protect = DatabaseTests.Open(folder, "protect.db");
                Assert.True(protect.ColumnExists("ProtectedFiles", "deleteDate"));
                Assert.True(protect.ColumnExists("ProtectedFiles", "notificationMoveToCloudSentOn"));
                Assert.True(protect.TableExists("Config"));
            }
            // The profile without protect.db stays at 3.4.
            Assert.StartsWith("3.4 ", Version(noProtect, "config.db"));
            Assert.Equal("3.5.2 2000-01-01", Version(current, "config.db"));
        }

        [Fact]
        public void FailingStepStopsRunAndLeavesConfigAtOldVersion()
        {
            var root = DatabaseTests.NewFolder();
            var folder = Profile(root, "broken", "3.5.0");
            // Dropping ProtectedFiles makes an upgrade step fail with a SqliteException.
            DatabaseTests.Open(folder, "protect.db").ExecuteNonQuery("DROP TABLE ProtectedFiles");

            Assert.ThrowsAny<SqliteException>(() => new Migration(root).Run());

            // After the failure both databases still report 3.5.0.
            Assert.StartsWith("3.5.0 ", Version(folder, "config.db"));
            Assert.StartsWith("3.5.0 ", Version(folder, "protect.db"));
        }
    }
}
