using VALSAFEN.Client.Core.DB.Repositories.Protect;
using VALSAFEN.Client.Core.Recovery;

namespace VALSAFEN.Client.Mac.UI.MainWindow.Recovery
{
	/// <summary>Forgets deleted files in the signed-in user's protect.db.</summary>
	public class MacProtectRepositoryItemDeleter : ProtectRepositoryItemDeleter
	{
		public MacProtectRepositoryItemDeleter() : base(() => new ProtectRepository(VALSAFEN.Client.Core.DB.DB.ProtectSync()))
		{
		}
	}
}
