using System;
using System.Threading.Tasks;
using VALSAFEN.Client.Core.DB.Repositories.Protect;

namespace VALSAFEN.Client.Core.DB
{
    /// <summary>
    /// The databases of the signed-in user, made by the factory set at login and cleared at logout.
    /// </summary>
    public static class DB
    {
        private static readonly object ProtectSyncRoot = new object();

        public static IDatabaseFactory Factory { get; set; }

        public static IDatabase Config()
        {
            return CurrentFactory().NewConfigDatabase();
        }

        /// <summary>
        /// Waits for the protect database. The factory runs on the thread pool, so waiting on the
        /// main thread cannot block its continuation.
        /// </summary>
        public static IProtectRepositoryDatabase ProtectSync()
        {
            var factory = CurrentFactory();
            return Task.Run(() => factory.NewProtectDatabase(ProtectSyncRoot)).GetAwaiter().GetResult();
        }

        private static IDatabaseFactory CurrentFactory()
        {
            var factory = Factory;
            if (factory == null)
                throw new InvalidOperationException("No database factory is set: no user is logged in.");
            return factory;
        }
    }
}
