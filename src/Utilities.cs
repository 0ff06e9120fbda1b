/*
 * Helpers that decide whether the product and its user folder layout are present, and that launch
 * its uninstaller. The installed check and the Ex launchers read the product's uninstall registry
 * key, trying the native path before the Wow6432Node path, while the other two launchers build the
 * uninstaller path from the LRDAInstallDir environment variable. Each launcher starts the
 * uninstaller elevated through the shell, waits for it to exit and reports success only for exit
 * code 0, turning any exception into false. The folder check compares the locations from
 * UserFolderRedirection against the current user's profile path.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using Microsoft.Win32;

namespace RDA.UninstallerPatchTool
{
    public static class Utilities
    {
        /// <summary>
        /// Walks two levels up from the roaming application data folder, for example from
        /// C:\Users\x\AppData\Roaming to C:\Users\x\AppData to C:\Users\x; any exception leaves the
        /// result empty.
        /// </summary>
        private static String GetCurrentUserProfile()
        {
            string sCurrentAccountProfile = string.Empty;
            try
            {
                DirectoryInfo diTemp = System.IO.Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                DirectoryInfo diTemp1 = System.IO.Directory.GetParent(diTemp.FullName);
                sCurrentAccountProfile = diTemp1.FullName;
            }
            catch (Exception ex)
            {
            
            }

            return sCurrentAccountProfile;
        }


        /// <summary>
        /// Treats a folder as moved only when it is off the system drive but its path, minus the
        /// drive prefix, still starts with the profile's path below the system drive. Example:
        /// profile C:\Users\x gives sub-path Users\x; D:\Users\x\Desktop loses its first three
        /// characters to become Users\x\Desktop, which matches, so the result is false. Folders on
        /// the system drive, and an empty path, count as in place.
        /// </summary>
        private static bool CheckIfUserFolderIsInPlace(string userFolder)
        {
            string sSystemDrive = Environment.ExpandEnvironmentVariables(@"%SystemDrive%\");
            string sCurrentUserProfile = GetCurrentUserProfile();
            string sSubPath = string.Empty;

            Boolean bIsUserFolderInPlace = true;

            // If the profile itself is not on the system drive, sSubPath stays empty and every
            // string starts with it, so any folder off the system drive counts as moved.
            if (sCurrentUserProfile.StartsWith(sSystemDrive))
            {
                sSubPath = sCurrentUserProfile.Replace(sSystemDrive, "");
            }

            //some rare cases where the user is not using the C drive
            //logically the patch won't get invoked but is there is a corruption issue
            // let's check the first few chars = "C:\"
            if (!userFolder.StartsWith(sSystemDrive) && userFolder.Length > 0)
            {
                //remove the first 3 characters
                string sFolderSubPath = userFolder.Remove(0, 3);

                if (sFolderSubPath.StartsWith(sSubPath))                    
                {
                    bIsUserFolderInPlace = false;
                }
            }

            return bIsUserFolderInPlace;
        }

        /// <summary>
        /// Returns false only when all six folders count as moved, because the negated results are
        /// joined with &amp;&amp;; one folder still in place is enough for true. Evaluation stops
        /// at the first folder found in place.
        /// </summary>
        public static Boolean CheckIfUserFoldersAreInPlace()
        {

            UserFolderRedirection userFolderRedirection = new UserFolderRedirection();
            Boolean bAreUserFoldersInPlace = true;

            if (!CheckIfUserFolderIsInPlace(userFolderRedirection.GetDesktopLocation())
                && !CheckIfUserFolderIsInPlace(userFolderRedirection.GetDownloadsLocation())
                && !CheckIfUserFolderIsInPlace(userFolderRedirection.GetDocumentsLocation())
                && !CheckIfUserFolderIsInPlace(userFolderRedirection.GetMusicLocation())
                && !CheckIfUserFolderIsInPlace(userFolderRedirection.GetPicturesLocation())
                && !CheckIfUserFolderIsInPlace(userFolderRedirection.GetVideosLocation()))
            {

                bAreUserFoldersInPlace = false;
            }

            return bAreUserFoldersInPlace;
        }


        /// <summary>
        /// Returns true in every case without reading the stored choice.
        /// </summary>
        public static Boolean CheckPreviousUninstallationChoice()
        {
            Boolean bSkip = true;
            ConfigurationHandler confHandler = new ConfigurationHandler();

            return bSkip;
        }

        /// <summary>
        /// Starts the uninstaller found under the LRDAInstallDir environment variable, elevated and
        /// with no window, and blocks until it exits. It returns false when the variable is missing
        /// or empty, when the start fails, or when the uninstaller exits with an error.
        /// </summary>
        public static Boolean LaunchUninstallerSilent()
        {
            Boolean bIsUninstallerSuccessfullyCompleted = false;

            try
            {
                string sRDAInstallDir = string.Empty;
                sRDAInstallDir = Environment.GetEnvironmentVariable(Constants.LRDAInstallDir);

                if (sRDAInstallDir != null && sRDAInstallDir != string.Empty)
                {
                    // The variable is expected to name the install folder itself; the uninstaller
                    // file name is appended after a backslash.
                    sRDAInstallDir += @"\" + Constants.RDAUninstaller;

                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.CreateNoWindow = true;
                    // UseShellExecute must be true for the runas verb to request elevation; a
                    // declined elevation prompt makes Process.Start throw, which the inner catch
                    // turns into false.
                    startInfo.UseShellExecute = true;

                    startInfo.FileName = sRDAInstallDir;
                    startInfo.Verb = "runas";
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    startInfo.Arguments = "/VERYSILENT";

                    try
                    {
                        using (Process newProcess = Process.Start(startInfo))
                        {
                            newProcess.WaitForExit();
                            // ExitCode is read only after WaitForExit, since it is not available
                            // while the process is still running.
                            bIsUninstallerSuccessfullyCompleted = newProcess.ExitCode == 0;

                        }
                    }
                    catch (Exception ex)
                    {
                        bIsUninstallerSuccessfullyCompleted = false;
                    }
                }
            }
            catch (Exception ex)
            {
                bIsUninstallerSuccessfullyCompleted = false;
            }


            return bIsUninstallerSuccessfullyCompleted;
        }

        /// <summary>
        /// Same as LaunchUninstallerSilent except that it sets no hidden window style and passes no
        /// arguments, so the uninstaller runs with its own interface.
        /// </summary>
        public static Boolean LaunchUninstaller()
        {
            Boolean bIsUninstallerSuccessfullyCompleted = false;

            try
            {
                string sRDAInstallDir = string.Empty;
                sRDAInstallDir = Environment.GetEnvironmentVariable(Constants.LRDAInstallDir);

                if (sRDAInstallDir != null && sRDAInstallDir != string.Empty)
                {
                    sRDAInstallDir += @"\" + Constants.RDAUninstaller;

                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.CreateNoWindow = true;
                    startInfo.UseShellExecute = true;

                    startInfo.FileName = sRDAInstallDir;
                    startInfo.Verb = "runas";


                    try
                    {
                        using (Process newProcess = Process.Start(startInfo))
                        {
                            newProcess.WaitForExit();
                            bIsUninstallerSuccessfullyCompleted = newProcess.ExitCode == 0;

                        }
                    }
                    catch (Exception ex)
                    {
                        bIsUninstallerSuccessfullyCompleted = false;
                    }
                }
            }
            catch (Exception ex)
            {
                bIsUninstallerSuccessfullyCompleted = false;
            }


            return bIsUninstallerSuccessfullyCompleted;
        }

        /// <summary>
        /// Reads the uninstall command from the registry instead of the environment and runs it
        /// with /VERYSILENT, then shows a completion message box. Returns false when neither
        /// registry key opens or the UninstallString value is missing or empty.
        /// </summary>
        public static Boolean LaunchUninstallerSilentEx()
        {
            Boolean bIsUninstallerSuccessfullyCompleted = false;

            try
            {
                RegistryKey insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation);
                String sUninstallString = String.Empty;

                if (insRegKey == null)
                {
                    insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation64bit);
                }


                if (insRegKey != null)
                {
                    // GetValue returns the empty-string default when the value is absent, and the
                    // cast throws if the value is not a string, which the outer catch turns into
                    // false.
                    sUninstallString = (String)insRegKey.GetValue(Constants.UninstallString, String.Empty);

                    if (sUninstallString != null && sUninstallString != string.Empty)
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.CreateNoWindow = true;
                        startInfo.UseShellExecute = true;

                        startInfo.FileName = sUninstallString;
                        startInfo.Verb = "runas";
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        startInfo.Arguments = "/VERYSILENT";

                        try
                        {
                            using (Process newProcess = Process.Start(startInfo))
                            {

                                // This form is created only to read the completion and title label
                                // texts; it is never shown and is disposed after the message box
                                // closes.
                                UninstallerPatchTool toolForm = new UninstallerPatchTool();

                                newProcess.WaitForExit();
                                // The success flag is set before the message box, so the box
                                // appears after both successful and failed uninstalls.
                                bIsUninstallerSuccessfullyCompleted = newProcess.ExitCode == 0;

                                string message = toolForm.lblUninstallFinish.Text;
                                string title = toolForm.lblStartUninstallTitle.Text;
                                MessageBoxButtons buttons = MessageBoxButtons.OK;

                                MessageBox.Show(message, title, buttons, MessageBoxIcon.Information);

                                toolForm.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            bIsUninstallerSuccessfullyCompleted = false;
                        }
                    }

                    // The key is closed whether or not a command was found.
                    insRegKey.Close();

                }
            }
            catch (Exception ex)
            {
                bIsUninstallerSuccessfullyCompleted = false;
            }


            return bIsUninstallerSuccessfullyCompleted;
        }

        /// <summary>
        /// Same registry lookup and /VERYSILENT launch as LaunchUninstallerSilentEx, but without
        /// the completion message box, so nothing is shown once the uninstaller exits.
        /// </summary>
        public static Boolean LaunchUninstallerVerySilentEx()
        {
            Boolean bIsUninstallerSuccessfullyCompleted = false;

            try
            {
                RegistryKey insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation);
                String sUninstallString = String.Empty;

                if (insRegKey == null)
                {
                    insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation64bit);
                }


                if (insRegKey != null)
                {
                    sUninstallString = (String)insRegKey.GetValue(Constants.UninstallString, String.Empty);

                    if (sUninstallString != null && sUninstallString != string.Empty)
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.CreateNoWindow = true;
                        startInfo.UseShellExecute = true;

                        startInfo.FileName = sUninstallString;
                        startInfo.Verb = "runas";
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        startInfo.Arguments = "/VERYSILENT";

                        try
                        {
                            using (Process newProcess = Process.Start(startInfo))
                            {
                                newProcess.WaitForExit();
                                bIsUninstallerSuccessfullyCompleted = newProcess.ExitCode == 0;
                            }
                        }
                        catch (Exception ex)
                        {
                            bIsUninstallerSuccessfullyCompleted = false;
                        }
                    }

                    insRegKey.Close();

                }
            }
            catch (Exception ex)
            {
                bIsUninstallerSuccessfullyCompleted = false;
            }


            return bIsUninstallerSuccessfullyCompleted;
        }


        /// <summary>
        /// Registry-based counterpart of LaunchUninstaller: it runs the stored uninstall command
        /// elevated, with no arguments and no hidden window style.
        /// </summary>
        public static Boolean LaunchUninstallerEx()
        {
            Boolean bIsUninstallerSuccessfullyCompleted = false;

            try
            {
                RegistryKey insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation);
                String sUninstallString = String.Empty;

                if (insRegKey == null)
                {
                    insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation64bit);
                }


                if (insRegKey != null)
                {
                    sUninstallString = (String)insRegKey.GetValue(Constants.UninstallString, String.Empty);

                    if (sUninstallString != null && sUninstallString != string.Empty)
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.CreateNoWindow = true;
                        startInfo.UseShellExecute = true;

                        startInfo.FileName = sUninstallString;
                        startInfo.Verb = "runas";


                        try
                        {
                            using (Process newProcess = Process.Start(startInfo))
                            {
                                newProcess.WaitForExit();
                                bIsUninstallerSuccessfullyCompleted = newProcess.ExitCode == 0;

                            }
                        }
                        catch (Exception ex)
                        {
                            bIsUninstallerSuccessfullyCompleted = false;
                        }
                    }

                    insRegKey.Close();

                }
            }
            catch (Exception ex)
            {
                bIsUninstallerSuccessfullyCompleted = false;
            }


            return bIsUninstallerSuccessfullyCompleted;
        }

        /// <summary>
        /// Reports the product as installed only when the uninstall key exists and its
        /// DisplayVersion is exactly "1.0.12" or "1.0.13"; other versions, a missing value and any
        /// exception give false, which makes Main return without doing anything.
        /// </summary>
        public static Boolean IsRDAInstalled()
        {
            Boolean bIsRdaInstalled = false;

            try
            {
                RegistryKey insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation);

                if (insRegKey == null)
                {
                    insRegKey = Registry.LocalMachine.OpenSubKey(Constants.InnosetupRegistryLocation64bit);
                }


                if (insRegKey != null)
                {
                    string sDisplayVersion = (string)insRegKey.GetValue(Constants.DisplayVersionString, string.Empty);

                    if ((sDisplayVersion == "1.0.12") || (sDisplayVersion == "1.0.13")) // adding official build 1.0.13
                    {
                        bIsRdaInstalled = true;                        
                    }

                    insRegKey.Close();

                }
            }
            catch (Exception ex)
            {
                bIsRdaInstalled = false;
            }


            return bIsRdaInstalled;
        }
    }
}
