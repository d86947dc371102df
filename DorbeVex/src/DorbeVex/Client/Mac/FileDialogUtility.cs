/*
 * Builds an open panel where the user picks one file or folder, with a localized title, a resize
 * indicator and no way to create new folders from the panel.
 */
using AppKit;
using VALSAFEN.Client.Mac.Properties;

namespace DorbeVex.Client.Mac
{
    public static class FileDialogUtility
    {
        public static NSOpenPanel CreateOpenFileFolderPanel()
        {
            return new NSOpenPanel
            {
                Title = Resources.Select_file_or_folder,
                ShowsResizeIndicator = true,
                CanChooseDirectories = true,
                CanChooseFiles = true,
                CanCreateDirectories = false,
                AllowsMultipleSelection = false
            };
        }
    }
}
