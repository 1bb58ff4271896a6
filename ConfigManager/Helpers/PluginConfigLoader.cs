/*
 * Replaces ConfigStorage.PluginConfig with plugin settings read from the shared service config
 * file, or throws when that file is absent.
 */
using System;
using System.IO;
using ConfigManager.Models;
using Newtonsoft.Json;

namespace ConfigManager.Helpers
{
    public static class PluginConfigLoader
    {
        public static void Load()
        {
            if (File.Exists(PathHelper.ServiceConfigFilePath))
            {
                // Replacing this object changes which plugins folder PathHelper probes first on
                // the next path read.
                ConfigStorage.PluginConfig = JsonConvert.DeserializeObject<PluginConfig>(File.ReadAllText(PathHelper.ServiceConfigFilePath));
            }
            else
            {
                throw new Exception($"File {PathHelper.ServiceConfigFilePath} not exists");
            }
        }
    }
}
