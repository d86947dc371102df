namespace VALSAFEN.Client.Core.DB.Repositories.Protect
{
    /// <summary>
    /// The database of protected files (protect.db).
    /// </summary>
    public interface IProtectRepositoryDatabase : IDatabase
    {
    }
}
