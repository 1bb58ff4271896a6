// Does the callers' part: load the service config, write the plugin config into iiko Front, log at each level.
using System;
using ConfigManager.Helpers;
using LogManager;

var logger = new Logger("Example");

try
{
    // The plugin config is loaded first so PathHelper and the logger can use its folder path and
    // logging settings. Saving comes last, after all three configs are in ConfigStorage.
    PluginConfigLoader.Load();
    PayMeConfigLoader.Load();
    ClickConfigLoader.Load();
    SaveHelper.SavePluginConfig();
}
catch (Exception ex)
{
    logger.Error(ex, "Loading the configs failed");
    Console.WriteLine($"Loading the configs failed: {ex.Message}; see {PathHelper.ServiceLogsFolderPath}");
    // Exit code 1 marks a failed load; the log holds the full exception.
    return 1;
}

logger.Info("Configs loaded");
logger.Warning("A warning");
logger.Error("An error");
logger.Error(new InvalidOperationException("Example exception"), "An error with its exception");

Console.WriteLine($"Plugin config: {PathHelper.PluginConfigFilePath}");
Console.WriteLine($"Logs: {PathHelper.ServiceLogsFolderPath}");
return 0;
