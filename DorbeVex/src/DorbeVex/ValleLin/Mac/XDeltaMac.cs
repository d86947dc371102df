/*
 * Implements IXDelta by forwarding both calls to the static XDelta class with their three paths
 * unchanged and in the same order.
 */
namespace DorbeVex.ValleLin.Mac
{
	using VALSAFEN.Client.Core.Recovery;


	/// <summary>
	/// IXDelta wrapper for XDelta, Mac only
	/// </summary>
	internal class XDeltaMac : IXDelta
	{
		public void ApplyDelta(string basePath, string deltaPath, string destPath)
		{
			XDelta.ApplyDelta(basePath, deltaPath, destPath);
		}

		public void MakeDelta(string basePath, string updPath, string destPath)
		{
			XDelta.MakeDelta(basePath, updPath, destPath);
		}
	}
}
