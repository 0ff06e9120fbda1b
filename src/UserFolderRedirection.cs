/*
 * Each of the six public getters passes one fixed registry value name to the shared static helper,
 * which opens the key afresh on every call, so nothing is cached and each result reflects the
 * registry at the time of the call.
 */
using System;

using Microsoft.Win32;

namespace RDA.UninstallerPatchTool
{
    /// <summary>
    /// Reads where the current user's folders are, as Windows records them under User Shell
    /// Folders, with environment variables expanded. A missing key or value gives an empty string.
    /// </summary>
    public class UserFolderRedirection
    {
        private const string UserShellFoldersLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";

        public string GetDesktopLocation()
        {
            return GetUserFolderLocation("Desktop");
        }

        public string GetDownloadsLocation()
        {
            return GetUserFolderLocation("{374DE290-123F-4565-9164-39C4925E467B}");
        }

        public string GetDocumentsLocation()
        {
            return GetUserFolderLocation("Personal");
        }

        public string GetMusicLocation()
        {
            return GetUserFolderLocation("My Music");
        }

        public string GetPicturesLocation()
        {
            return GetUserFolderLocation("My Pictures");
        }

        public string GetVideosLocation()
        {
            return GetUserFolderLocation("My Video");
        }

        private static string GetUserFolderLocation(string sValueName)
        {
            string sLocation = string.Empty;

            // OpenSubKey opens the key read-only and gives null when it is missing; the using
            // block closes the key on every path.
            using (RegistryKey shellFoldersKey = Registry.CurrentUser.OpenSubKey(UserShellFoldersLocation))
            {
                if (shellFoldersKey != null)
                {
                    // The default string.Empty covers a missing value; expansion turns, for
                    // example, %USERPROFILE%\Desktop into C:\Users\alice\Desktop when USERPROFILE
                    // is C:\Users\alice, and leaves any unknown variable as written.
                    sLocation = Environment.ExpandEnvironmentVariables((string)shellFoldersKey.GetValue(sValueName, string.Empty));
                }
            }

            return sLocation;
        }
    }
}
