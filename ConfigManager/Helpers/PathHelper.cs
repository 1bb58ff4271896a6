/*
 * Builds the paths the configuration code uses. Service files sit under a fixed folder in the
 * machine-wide application data directory. The plugin folder is found by probing candidate iiko
 * plugin directories. Every property recomputes its path on each read, so a newly loaded
 * PluginConfig takes effect at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ConfigManager.Helpers
{
    public static class PathHelper
    {
        public const string CONFIG_FILE_NAME = "config.json";

        public const string IIKO_PLUGINS_FOLDER_NAME = "Plugins";

        public const string PLUGIN_FOLDER_NAME = "Resto.Front.Api.PayMePlugin";

        public const string ROOT_FOLDER_NAME = "PayMePluginVersionControl";

        private const string LOGS_FOLDER_NAME = "logs";

        private const string TEMP_FOLDER_NAME = "temp";

        private static readonly List<string> PLUGIN_FOLDER_PATH_LIST = new List<string>
        {
            "C:/Program Files/iiko/iikoRMS/Front.Net/Plugins",
            "C:/Program Files (x86)/iiko/iikoRMS/Front.Net/Plugins",
        };

        public static string ServiceConfigFilePath => Path.Combine(RootFolderPath, CONFIG_FILE_NAME);

        public static string ServiceLogsFolderPath => Path.Combine(RootFolderPath, LOGS_FOLDER_NAME);

        public static string RootFolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ROOT_FOLDER_NAME);

        public static string TempFolderPath => Path.Combine(RootFolderPath, TEMP_FOLDER_NAME);

        /// <summary>
        /// When the search finds no folder, Path.Combine receives null and throws
        /// ArgumentNullException.
        /// </summary>
        public static string PluginFolder => Path.Combine(SearchIikoPluginsFolder(), PLUGIN_FOLDER_NAME);

        public static string PluginConfigFilePath => Path.Combine(PluginFolder, CONFIG_FILE_NAME);

        public static string SearchIikoPluginsFolder()
        {
            // The configured folder is tried before the two fixed install locations. A null or
            // missing configured path fails Directory.Exists and is skipped, and null is returned
            // when no candidate exists.
            return PLUGIN_FOLDER_PATH_LIST.Prepend(ConfigStorage.PluginConfig?.IikoPluginsFolderPath).Where(path => Directory.Exists(path)).FirstOrDefault();
        }
    }
}
