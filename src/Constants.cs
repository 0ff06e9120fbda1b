/*
 * Holds the shared string values the tool uses: user folder names, the service name, configuration
 * key names, the uninstall registry key paths and value names, and the uninstaller file name and
 * command-line option.
 */
namespace RDA.UninstallerPatchTool
{
    public class Constants
    {
        public const string Desktop       = "Desktop";
        public const string Downloads = "Downloads";
        public const string Documents = "Documents";
        public const string Pictures = "Pictures";
        public const string Music = "Music";
        public const string Videos = "Videos";

        public const string RDAServiceName = "Evritra.RapidDrive.Advanced.Svc";

        public const string CacheActivityStatusControlStr = "CacheActivityStatusControl";
        public const string SmartIdStr = "SmartID";
        public const string PatchUninstallStr = "PatchUninstall";


        /// <summary>
        /// The same uninstall key is looked up first under the native path and then under
        /// Wow6432Node, where 32-bit installers register on 64-bit Windows.
        /// </summary>
        public const string InnosetupRegistryLocation = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{F8F9F1AC-5CB0-4DBB-87FA-1A6BC4EA02E5}_is1\";
        public const string InnosetupRegistryLocation64bit = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{F8F9F1AC-5CB0-4DBB-87FA-1A6BC4EA02E5}_is1\";
        public const string UninstallString = "UninstallString";
        public const string QuietUninstallString = "QuietUninstallString";
        public const string DisplayVersionString = "DisplayVersion";

        public const string LRDAInstallDir = "LRDAInstallDir";
        public const string RDAUninstaller = @"unins000.exe";
        public const string OptionSilent = @"/SILENT";
        public const string DefaultUninstallationChoice = "none";
    }
}
