/*
 * Updater and logging settings held as public fields, which Newtonsoft serializes alongside the
 * other models' properties.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
    public class PluginConfig
    {
        /// <summary>
        /// PathHelper.SearchIikoPluginsFolder checks this path first, and null falls back to the
        /// fixed install paths.
        /// </summary>
        [JsonProperty("iiko_plugins_folder_path")]
        public string IikoPluginsFolderPath;

        [JsonProperty("update_server")]
        public string UpdateServer;

        [JsonProperty("enabled_extended_logging")]
        public bool IsEnabledExtendedLogging = true;

        [JsonProperty("elk_url")]
        public string ElkUrl = BuildInfo.ELK_URL;

        [JsonProperty("sentry_dsn")]
        public string SentryDsn = BuildInfo.SENTRY_DSN;
    }
}
