using System;
using System.Configuration;

namespace RDA.UninstallerPatchTool
{
    /// <summary>
    /// Reads and saves the tool's settings in its own application configuration file, under the
    /// key names that Constants holds.
    /// </summary>
    public class ConfigurationHandler
    {
        private Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        /// <summary>
        /// The stored PatchUninstall value, or the default "none" when the key is missing.
        /// </summary>
        public string GetPreviousUninstallationChoice()
        {
            KeyValueConfigurationElement setting = config.AppSettings.Settings[Constants.PatchUninstallStr];

            return (setting != null) ? setting.Value : Constants.DefaultUninstallationChoice;
        }

        /// <summary>
        /// Stores "true" or "false" under PatchUninstall and saves the file.
        /// </summary>
        public void SaveUserUninstallationOption(Boolean bOption)
        {
            config.AppSettings.Settings.Remove(Constants.PatchUninstallStr);
            config.AppSettings.Settings.Add(Constants.PatchUninstallStr, bOption ? "true" : "false");
            config.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// True when CacheActivityStatusControl is "true" (any case) or SmartID holds a value.
        /// </summary>
        public Boolean IsSystemPreviouslyManagedbyRDA()
        {
            KeyValueConfigurationElement cacheActivity = config.AppSettings.Settings[Constants.CacheActivityStatusControlStr];
            KeyValueConfigurationElement smartId = config.AppSettings.Settings[Constants.SmartIdStr];

            return (cacheActivity != null && string.Compare(cacheActivity.Value, "true", true) == 0)
                || (smartId != null && !string.IsNullOrEmpty(smartId.Value));
        }
    }
}
