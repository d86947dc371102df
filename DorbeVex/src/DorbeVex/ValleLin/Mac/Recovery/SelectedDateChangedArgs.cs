using System;

namespace DorbeVex.ValleLin.Mac.Recovery
{
	/// <summary>The recovery date the user chose; null means the latest versions.</summary>
	public class SelectedDateChangedArgs : EventArgs
	{
		public SelectedDateChangedArgs(DateTime? date)
		{
			Date = date;
		}

		public DateTime? Date { get; private set; }
	}
}
