/*
 * Replaces ConfigStorage.PayMeConfig with PayMe settings read from the shared service config file,
 * or throws when that file is absent.
 */
using System;
using System.IO;
using ConfigManager.Models;
using Newtonsoft.Json;

namespace ConfigManager.Helpers
{
    public static class PayMeConfigLoader
    {
        public static void Load()
        {
            if (File.Exists(PathHelper.ServiceConfigFilePath))
            {
                // Keys absent from the file keep their initializer values, for example 7 waiting
                // minutes.
                ConfigStorage.PayMeConfig = JsonConvert.DeserializeObject<PayMeConfig>(File.ReadAllText(PathHelper.ServiceConfigFilePath));
            }
            else
            {
                throw new Exception($"File {PathHelper.ServiceConfigFilePath} not exists");
            }
        }
    }
}
