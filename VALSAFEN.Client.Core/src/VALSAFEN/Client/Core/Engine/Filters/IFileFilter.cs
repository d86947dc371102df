namespace VALSAFEN.Client.Core.Engine.Filters
{
	/// <summary>
	/// Decides whether a file or folder takes part in the backup.
	/// </summary>
	public interface IFileFilter
	{
		bool SatisfiedWith (FileEntry entry);
	}
}
