/*
 * Checks the SQLite database layer against real files in a fresh temporary folder. NewFolder gives
 * a unique path, and Open wraps one file in a Database over a WAL-mode MonoDbAdapter without going
 * through the factory. The first test lets MonoDbFactory build its three databases, then reads the
 * protect file's schema through a second adapter. The second test writes an older protect layout
 * by hand and opens it with the factory, so the factory's work on open can be observed.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Integration.SQLite.Mono;
using Xunit;

namespace VALSAFEN.Tests.Database
{
    public class DatabaseTests
    {
        /// <summary>
        /// The GUID in "N" format has no hyphens, so each call names a distinct folder. Nothing is
        /// created on disk here.
        /// </summary>
        internal static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "valsafen-db-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Skips the factory's schema setup, so a test can lay down any table layout before the
        /// factory sees the file.
        /// </summary>
        internal static IDatabase Open(string folder, string file)
        {
            return new Client.Core.DB.Database(new MonoDbAdapter(Path.Combine(folder, file), MonoDbAdapter.JournalModes.WAL));
        }

        [Fact]
        public async Task FactoryMakesThreeDatabasesAtCurrentVersionAndAdapterAnswersOnFile()
        {
            // Nothing creates this folder before the factory is called.
            var folder = Path.Combine(NewFolder(), "user@example.com");
            var factory = new MonoDbFactory(folder);

            var config = factory.NewConfigDatabase();
            var statistics = factory.NewStatisticsDatabase();
            var protect = await factory.NewProtectDatabase(new object());

            foreach (var db in new[] { config, statistics, protect })
                Assert.Equal("3.5.2", db.ExecuteScalar<string>("SELECT version FROM dbversion"));
            Assert.Equal(Path.Combine(folder, "protect.db"), factory.ProtectDbFilePath);
            Assert.True(config.TableExists("userConfiguration") && config.TableExists("backupset"));

            // A second connection, in delete-journal mode, reads the same file the factory's
            // protect database already has open.
            var adapter = new MonoDbAdapter(factory.ProtectDbFilePath, MonoDbAdapter.JournalModes.JournalDelete);
            Assert.True(adapter.ColumnExists("ProtectedFiles", "NOTIFICATIONMOVETOCLOUDSENTON"));
            Assert.False(adapter.ColumnExists("ProtectedFiles", "filePath"));
            Assert.True(adapter.TableExists("Config"));
            // A file name given as a table name must not be reported as a table.
            Assert.False(adapter.TableExists("config.db"));
            protect.ExecuteNonQuery("INSERT INTO ProtectedFiles (id, folderPath, fileName) VALUES (?, ?, ?)", 41, "/a", "b");
            protect.ExecuteNonQuery("INSERT INTO ProtectedFiles (id, folderPath, fileName) VALUES (?, ?, ?)", 7, "/a", "c");
            // With ids 41 and 7 in the table, the query's scalar is 41: the larger id, not the
            // later insert.
            Assert.Equal(41L, protect.ExecuteScalar<long>(adapter.RowIDQuery("ProtectedFiles")));
        }

        [Fact]
        public async Task ProtectDatabaseWithOnePathColumnIsSplitOnOpen()
        {
            var folder = NewFolder();
            // Open does not go through the factory, so the folder is made here first.
            Directory.CreateDirectory(folder);
            var old = Open(folder, "protect.db");
            // Builds the protect file as an older layout: a version row, and ProtectedFiles with a
            // single filePath column plus an unrelated extra column.
            old.ExecuteNonQuery("CREATE TABLE dbversion (version TEXT NOT NULL, updated TIMESTAMP NOT NULL)");
            old.ExecuteNonQuery("INSERT INTO dbversion VALUES ('3.5.2', CURRENT_TIMESTAMP)");
            old.ExecuteNonQuery("CREATE TABLE ProtectedFiles (id INTEGER PRIMARY KEY, filePath TEXT NOT NULL, fileSize INTEGER, oldColumn TEXT)");
            // Row 5's name contains braces, which must come through as plain text. Row 6 lies
            // directly under the root and has a null size.
            old.ExecuteNonQuery("INSERT INTO ProtectedFiles VALUES (5, '/Users/me/a {1}.txt', 12, 'x'), (6, '/top', NULL, 'y')");

            // Opening through the factory is what replaces filePath with folderPath and fileName.
            var db = await new MonoDbFactory(folder).NewProtectDatabase(new object());

            Assert.False(db.ColumnExists("ProtectedFiles", "filePath"));
            var row = db.ExecuteQueryOne("SELECT * FROM ProtectedFiles WHERE id = ?", 5);
            // '/Users/me/a {1}.txt' is split at the last slash into folder '/Users/me' and file 'a
            // {1}.txt'.
            Assert.Equal("/Users/me", row.As<string>("folderPath"));
            Assert.Equal("a {1}.txt", row.As<string>("fileName"));
            Assert.Equal(12, row.As<int>("fileSize"));
            row = db.ExecuteQueryOne("SELECT folderPath, fileSize, fileSize > 0 AS known FROM ProtectedFiles WHERE id = 6");
            // For '/top' the part before the slash is empty, and the root '/' is stored instead.
            // The lookup by 'FOLDERPATH' shows that column names are matched without regard to
            // case.
            Assert.Equal("/", row.As<string>("FOLDERPATH"));
            // The null size reads back as null through int?. 'NULL > 0' is NULL in SQL, and
            // As<bool> reads that as false.
            Assert.Null(row.As<int?>("fileSize"));
            Assert.False(row.As<bool>("known"));
            // ExecuteQueryOne gives null when no row matches.
            Assert.Null(db.ExecuteQueryOne("SELECT * FROM ProtectedFiles WHERE id = 7"));
        }
    }
}
