/*
 * Flattens the three ConfigStorage objects into one JSON object and writes it either into the
 * plugin folder or into the service root folder. Each model is serialized and reparsed, and its
 * top-level properties are copied in the order plugin, PayMe, Click. The loaders later read this
 * combined file back, and each keeps only its own keys.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ConfigManager.Helpers
{
    public static class SaveHelper
    {
        public static void SavePluginConfig()
        {
            var config = new JObject();

            // Keys come from the JsonProperty names, for example click_server rather than Server.
            // JObject.Add throws on a repeated name, so names must stay distinct across all three
            // models.
            JObject
                .Parse(JsonConvert.SerializeObject(ConfigStorage.PluginConfig)).Properties()
                .ToList()
                .ForEach(prop => config.Add(prop.Name, prop.Value));

            JObject
                .Parse(JsonConvert.SerializeObject(ConfigStorage.PayMeConfig)).Properties()
                .ToList()
                .ForEach(prop => config.Add(prop.Name, prop.Value));

            JObject
                .Parse(JsonConvert.SerializeObject(ConfigStorage.ClickConfig)).Properties()
                .ToList()
                .ForEach(prop => config.Add(prop.Name, prop.Value));

            // The plugin folder is not created here. PluginConfigFilePath throws when no iiko
            // plugins folder is found.
            File.WriteAllText(PathHelper.PluginConfigFilePath, JsonConvert.SerializeObject(config, Formatting.Indented));
        }

        public static void SaveServiceConfig()
        {
            var config = new JObject();

            JObject
                .Parse(JsonConvert.SerializeObject(ConfigStorage.PluginConfig)).Properties()
                .ToList()
                .ForEach(prop => config.Add(prop.Name, prop.Value));

            JObject
                .Parse(JsonConvert.SerializeObject(ConfigStorage.PayMeConfig)).Properties()
                .ToList()
                .ForEach(prop => config.Add(prop.Name, prop.Value));

            JObject
                .Parse(JsonConvert.SerializeObject(ConfigStorage.ClickConfig)).Properties()
                .ToList()
                .ForEach(prop => config.Add(prop.Name, prop.Value));

            // Creating the root first lets the write succeed on a fresh machine where the folder
            // does not yet exist.
            if (!Directory.Exists(PathHelper.RootFolderPath))
            {
                Directory.CreateDirectory(PathHelper.RootFolderPath);
            }

            File.WriteAllText(PathHelper.ServiceConfigFilePath, JsonConvert.SerializeObject(config, Formatting.Indented));
        }
    }
}
