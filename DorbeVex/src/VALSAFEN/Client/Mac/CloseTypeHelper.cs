/*
 * Maps Exit and Logout to lowercase words; any other CloseType value returns an empty string.
 */
namespace VALSAFEN.Client.Mac
{
	public static class CloseTypeHelper
	{
		public static string ToLocalizedString(this CloseType closeType)
		{
			switch (closeType)
			{
				case CloseType.Exit:
					return "exit";

				case CloseType.Logout:
					return "logout";
			}

			return string.Empty;
		}
	}
}
