using System;
using System.Diagnostics;
using System.IO;
using ConfigManager;
using ConfigManager.Helpers;
using ConfigManager.Models;
using LogManager;
using Xunit;

public class LoggerTests
{
    private static string ReadLogFile()
    {
        var path = Path.Combine(PathHelper.ServiceLogsFolderPath, $"{DateTime.Now:dd-MM-yyyy}_{Process.GetCurrentProcess().ProcessName}.log");
        using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            return reader.ReadToEnd();
        }
    }

    [Fact]
    public void EachCallWritesOneLineWithItsLevel()
    {
        ConfigStorage.PluginConfig = new PluginConfig { IsEnabledExtendedLogging = false };
        var id = Guid.NewGuid();
        var logger = new Logger("Tests");

        logger.Info($"info {id}");
        logger.Warning($"warning {id}");
        logger.Error($"error {id}");
        logger.Error(new InvalidOperationException($"boom {id}"), $"failed {id}");

        var log = ReadLogFile();
        Assert.Contains($"[INF] info {id}", log);
        Assert.Contains($"[WRN] warning {id}", log);
        Assert.Contains($"[ERR] error {id}", log);
        Assert.Contains($"[ERR] failed {id}{Environment.NewLine}System.InvalidOperationException: boom {id}", log);
    }
}
