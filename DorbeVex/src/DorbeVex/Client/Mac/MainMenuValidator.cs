/*
 * Decides whether each main menu item is enabled, based on its tag and the shared user session's
 * login state. The About box is always enabled and Login only while logged out. Every other tag,
 * including unknown ones, is enabled only while logged in.
 */
using AppKit;

namespace DorbeVex.Client.Mac
{
	public class MainMenuValidator
	{
		public const int LoginMenuItemTag = 1;

		public const int LogoutMenuItemTag = 2;

		public const int SetupBackupMenuItemTag = 3;

		public const int PreferencesMenuItemTag = 4;

        public const int RunBackupMenuItemTag = 5;

        public const int ShowAboutBoxItemTag = 6;

        public bool ValidateMenuItem (NSMenuItem menuItem)
		{
			if (menuItem.Tag == ShowAboutBoxItemTag)
				return true;

			if (menuItem.Tag == LoginMenuItemTag)
				return ValidateLogin ();

			if (menuItem.Tag == RunBackupMenuItemTag)
				return ValidateRunBackup ();

			return ValidateAll ();
		}

		bool ValidateLogin () {
			return !UserSession.Instance.IsLoggedIn;
		}

		bool ValidateRunBackup () => ValidateAll ();

		bool ValidateAll () => UserSession.Instance.IsLoggedIn;
	}
}
