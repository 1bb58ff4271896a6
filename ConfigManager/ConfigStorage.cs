/*
 * Holds the three shared, mutable configuration objects that the loaders replace and SaveHelper
 * serializes.
 */
using ConfigManager.Models;

namespace ConfigManager
{
    public static class ConfigStorage
    {
        public static PayMeConfig PayMeConfig = new PayMeConfig();

        public static PluginConfig PluginConfig = new PluginConfig();

        public static ClickConfig ClickConfig = new ClickConfig();
    }
}
