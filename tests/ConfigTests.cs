/*
 * Checks three things: that the service config saved by SaveHelper loads back through the three
 * loaders, that each loader fails the same way without that file, and where SavePluginConfig
 * writes the plugin config. Every test goes through the static ConfigStorage and real files under
 * PathHelper paths. One test's leftovers are therefore another's input, which is why test
 * parallelization is turned off for the assembly.
 */
using System;
using System.IO;
using ConfigManager;
using ConfigManager.Helpers;
using ConfigManager.Models;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfigTests
{
    private const string PLUGINS = "C:/Program Files/iiko/iikoRMS/Front.Net/Plugins";
    private const string PLUGINS_X86 = "C:/Program Files (x86)/iiko/iikoRMS/Front.Net/Plugins";

    [Fact]
    public void SavedServiceConfigLoadsBack()
    {
        // Removing the whole root folder first means the save below creates its own folders, and
        // the load reads only what this test wrote.
        if (Directory.Exists(PathHelper.RootFolderPath)) Directory.Delete(PathHelper.RootFolderPath, true);
        ConfigStorage.PluginConfig = new PluginConfig { UpdateServer = "http://updates", IsEnabledExtendedLogging = false };
        ConfigStorage.PayMeConfig = new PayMeConfig { Server = "http://payme", CashRegisterId = "7", WaitingForPaymentInMinutes = 3 };
        ConfigStorage.ClickConfig = new ClickConfig { Server = "http://click", ServiceId = 12 };

        SaveHelper.SaveServiceConfig();
        // Clearing the stored configs makes the asserts below pass only if the loaders really read
        // the values back from the file.
        ConfigStorage.PluginConfig = null;
        ConfigStorage.PayMeConfig = null;
        ConfigStorage.ClickConfig = null;
        PluginConfigLoader.Load();
        PayMeConfigLoader.Load();
        ClickConfigLoader.Load();

        Assert.Equal("http://updates", ConfigStorage.PluginConfig.UpdateServer);
        Assert.False(ConfigStorage.PluginConfig.IsEnabledExtendedLogging);
        Assert.Equal("http://payme", ConfigStorage.PayMeConfig.Server);
        Assert.Equal(3, ConfigStorage.PayMeConfig.WaitingForPaymentInMinutes);
        Assert.Equal("http://click", ConfigStorage.ClickConfig.Server);
        Assert.Equal(12, ConfigStorage.ClickConfig.ServiceId);
    }

    [Fact]
    public void LoadersThrowWhenServiceConfigIsMissing()
    {
        File.Delete(PathHelper.ServiceConfigFilePath);

        foreach (Action load in new Action[] { PluginConfigLoader.Load, PayMeConfigLoader.Load, ClickConfigLoader.Load })
        {
            // Assert.Throws matches the exact type, so each loader must throw a plain Exception,
            // not a subclass, with exactly this message.
            var ex = Assert.Throws<Exception>(load);
            Assert.Equal($"File {PathHelper.ServiceConfigFilePath} not exists", ex.Message);
        }
    }

    [Fact]
    public void PluginConfigGoesToFirstIikoPluginsFolderThatExists()
    {
        // The test starts from no plugins folders at all, so only the x86 one exists for the first
        // save. The second save runs after the other folder has been created as well.
        if (Directory.Exists("C:")) Directory.Delete("C:", true);
        Directory.CreateDirectory(Path.Combine(PLUGINS_X86, PathHelper.PLUGIN_FOLDER_NAME));
        ConfigStorage.PluginConfig = new PluginConfig();
        ConfigStorage.PayMeConfig = new PayMeConfig { Server = "http://payme" };
        ConfigStorage.ClickConfig = new ClickConfig { MerchantId = 5 };

        SaveHelper.SavePluginConfig();
        Directory.CreateDirectory(Path.Combine(PLUGINS, PathHelper.PLUGIN_FOLDER_NAME));
        SaveHelper.SavePluginConfig();

        var config = JObject.Parse(File.ReadAllText(Path.Combine(PLUGINS_X86, PathHelper.PLUGIN_FOLDER_NAME, "config.json")));
        Assert.Equal("http://payme", (string)config["server"]);
        Assert.Equal(5, (int)config["click_merchant_id"]);
        // Only the key's presence is checked here, since the PluginConfig was built without
        // setting a value for it.
        Assert.True(config.ContainsKey("enabled_extended_logging"));
        // Comparing with the parsed file's ToString requires the other copy to match text for
        // text, in Newtonsoft's indented form.
        Assert.Equal(config.ToString(), File.ReadAllText(Path.Combine(PLUGINS, PathHelper.PLUGIN_FOLDER_NAME, "config.json")));

        // Setting IikoPluginsFolderPath sends the next save to that folder, and the path is also
        // written into the file itself.
        ConfigStorage.PluginConfig.IikoPluginsFolderPath = "C:/iiko/Plugins";
        Directory.CreateDirectory(Path.Combine("C:/iiko/Plugins", PathHelper.PLUGIN_FOLDER_NAME));
        SaveHelper.SavePluginConfig();
        config = JObject.Parse(File.ReadAllText(Path.Combine("C:/iiko/Plugins", PathHelper.PLUGIN_FOLDER_NAME, "config.json")));
        Assert.Equal("C:/iiko/Plugins", (string)config["iiko_plugins_folder_path"]);
    }
}
