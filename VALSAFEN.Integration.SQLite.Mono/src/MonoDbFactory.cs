using System;
using System.IO;
using System.Threading.Tasks;
using Operations.Logger;
using VALSAFEN;
using VALSAFEN.Client.Core.DB;
using VALSAFEN.Client.Core.DB.Null;
using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.DB.Schemas;
namespace VALSAFEN.Integration.SQLite.Mono
{
    public class MonoDbFactory : IDatabaseFactory
    {
        private readonly string rootDirectory; // Folder where we save databases.

        public string ProtectDbFilePath { get; private set; }

        private readonly ILog log = System.Context.I.LogManager.GetLog("Sqlite");

        public MonoDbFactory(string rootDirectory)
        {
            // An empty string is rejected as well as null, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(rootDirectory)) throw new ArgumentNullException("rootDirectory");
            this.rootDirectory = rootDirectory;
        }

        public IDatabase NewRecoverDatabase()
        {
            // Mono Sqlite can't handle corrupt database files
            // so we just give the Null database.
            return new NullDatabase();
        }

        public IDatabase NewConfigDatabase()
        {
            return MakeDatabase(Path.Combine(rootDirectory, "config.db"), new DbSchemaConfig());
        }

        public IDatabase NewStatisticsDatabase()
        {
            return MakeDatabase(Path.Combine(rootDirectory, "statistics.db"), new DbSchemaStatistics());
        }

        public async Task<IProtectRepositoryDatabase> NewProtectDatabase(object syncObj)
        {
            var dbSchemaProtect = new DbSchemaProtect();

            // This is set on every call, so the path stays readable after the database has been
            // created.
            ProtectDbFilePath = Path.Combine(rootDirectory, "protect.db");
            // This passes a second DbSchemaProtect instance to MakeDatabase. The split check and
            // the conversion below use dbSchemaProtect instead.
            var db = (IProtectRepositoryDatabase) MakeDatabase(ProtectDbFilePath, new DbSchemaProtect(),
                adapter => new ProtectRepositoryDatabase(adapter));

            // If filePath is splitted than we already fixed the data.
            if (!dbSchemaProtect.IsFilePathColumnSplitted(db))
            {
                // Convert protected data.
                await Task.Factory.StartNew(() =>
                {
                    // syncObj is held for the whole conversion, so other code locking the same
                    // object waits until the data is converted.
                    lock (syncObj)
                    {
                        dbSchemaProtect.ConvertProtectedData(db, log);
                    }
                });
            }

            return db;
        }

        /// <summary>Creates a database on the given file and generates its schema when the file is missing or empty.</summary>
        private IDatabase MakeDatabase(string sqliteFilePath, DbSchema schema, Func<IDatabaseAdapter, IDatabase> customDbInstanceCreator = null)
        {
            // Every database made here uses WAL journaling, so the JournalDelete settings are
            // never used by this factory.
            var adapter = NewAdapter(sqliteFilePath, MonoDbAdapter.JournalModes.WAL);

            var db = customDbInstanceCreator != null ?
                customDbInstanceCreator(adapter) :
                new Client.Core.DB.Database(adapter) { Log = log };


            // A file that exists but has zero length is treated like a missing one and gets a
            // fresh schema. The schema is only generated on the first open, so a later schema
            // change must be handled elsewhere.
            if (!File.Exists(sqliteFilePath) || new FileInfo(sqliteFilePath).Length == 0)
            {
                // Folder doesn't exist.
                if (!Directory.Exists(rootDirectory)) Directory.CreateDirectory(rootDirectory);

                // Generating schema.
                schema.Generate(db, new Version(3, 5, 2));
            }

            return db;
        }

        /// <summary>
        /// Local backup is not supported on Mono
        /// </summary>
        public IDatabase NewLBProtectDatabase(string pathToLocalBackupFolder)
        {
            return new NullDatabase();
        }

        /// <summary>
        /// Creates MonoSqlite DatabaseAdapter.
        /// </summary>
        private IDatabaseAdapter NewAdapter(string path, MonoDbAdapter.JournalModes journalMode)
        {
            return new MonoDbAdapter(path, journalMode);
        }
    }
}
