/*
 * Replaces ConfigStorage.ClickConfig with Click settings read from the shared service config file,
 * or throws when that file is absent.
 */
using System;
using System.IO;
using ConfigManager.Models;
using Newtonsoft.Json;

namespace ConfigManager.Helpers
{
    public static class ClickConfigLoader
    {
        public static void Load()
        {
            if (File.Exists(PathHelper.ServiceConfigFilePath))
            {
                // Keys that belong to the other models are ignored, because Newtonsoft skips
                // unknown members by default.
                ConfigStorage.ClickConfig = JsonConvert.DeserializeObject<ClickConfig>(File.ReadAllText(PathHelper.ServiceConfigFilePath));
            }
            else
            {
                throw new Exception($"File {PathHelper.ServiceConfigFilePath} not exists");
            }
        }
    }
}
