namespace VALSAFEN.Client.Core.DB.Repositories.Mac.Schemes
{
	/// <summary>
	/// The backupset table of config.db (DbSchemaConfig makes it): one row per chosen file or
	/// folder of a user.
	/// </summary>
	public static class BackupsetScheme
	{
		public const string Table = "backupset";
		public const string UserName = "userName";
		public const string FullPath = "fullPath";
		public const string IsDirectory = "isDirectory";
		public const string Added = "added";
	}
}
