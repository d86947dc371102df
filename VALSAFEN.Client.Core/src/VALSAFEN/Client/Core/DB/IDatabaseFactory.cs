using System.Threading.Tasks;
using VALSAFEN.Client.Core.DB.Repositories.Protect;

namespace VALSAFEN.Client.Core.DB
{
    /// <summary>
    /// Makes the databases of one user's working folder, creating their files and schemas on
    /// first use.
    /// </summary>
    public interface IDatabaseFactory
    {
        IDatabase NewConfigDatabase();

        IDatabase NewStatisticsDatabase();

        /// <summary>
        /// The database of protected (backed up) files; a conversion of its data, when needed,
        /// runs while holding syncObj.
        /// </summary>
        Task<IProtectRepositoryDatabase> NewProtectDatabase(object syncObj);

        IDatabase NewRecoverDatabase();

        IDatabase NewLBProtectDatabase(string pathToLocalBackupFolder);
    }
}
