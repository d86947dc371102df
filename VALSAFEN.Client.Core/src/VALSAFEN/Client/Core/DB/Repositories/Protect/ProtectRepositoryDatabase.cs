/*
 * Gives protect.db its own database type, handing the adapter unchanged to Database.
 */
namespace VALSAFEN.Client.Core.DB.Repositories.Protect
{
    public class ProtectRepositoryDatabase : Database, IProtectRepositoryDatabase
    {
        public ProtectRepositoryDatabase(IDatabaseAdapter adapter)
            : base(adapter)
        {
        }
    }
}
