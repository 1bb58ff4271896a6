/*
 * Checks the Logger's outputs. Every call appends a line with a level tag to the daily log file.
 * With extended logging on, events are also posted to ELK in batches and warnings go to Sentry,
 * both observed through the LogCollector process, which writes each request into a temp file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ConfigManager;
using ConfigManager.Helpers;
using ConfigManager.Models;
using LogManager;
using Newtonsoft.Json.Linq;
using Xunit;

public class LoggerTests
{
    private static string ReadLogFile()
    {
        var path = Path.Combine(PathHelper.ServiceLogsFolderPath, $"{DateTime.Now:dd-MM-yyyy}_{Process.GetCurrentProcess().ProcessName}.log");
        // FileShare.ReadWrite lets this read open the file while another handle still has it open
        // for writing.
        using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            return reader.ReadToEnd();
        }
    }

    [Fact]
    public void EachCallWritesOneLineWithItsLevel()
    {
        ConfigStorage.PluginConfig = new PluginConfig { IsEnabledExtendedLogging = false };
        // The log file collects every run of the day, so a fresh Guid in each message keeps lines
        // from earlier runs from matching.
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

    [Fact]
    public void ExtendedLoggingSendsBatchesToElkAndWarningsToSentry()
    {
        // Binding to port 0 lets the operating system pick a free port, which is then released for
        // the collector to take.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var received = Path.GetTempFileName();
        var collector = Process.Start(new ProcessStartInfo("dotnet", $"LogCollector.dll {port} {received}") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
        // The collector prints its first output line once its listener has started, so reading
        // that line waits until posts can be received.
        collector.StandardOutput.ReadLine();
        try
        {
            ConfigStorage.PluginConfig = new PluginConfig { ElkUrl = $"http://127.0.0.1:{port}/", SentryDsn = $"http://key@127.0.0.1:{port}/1" };
            ConfigStorage.PayMeConfig = new PayMeConfig { Server = "http://payme" };
            var id = Guid.NewGuid();
            var logger = new Logger("Tests");

            logger.Info($"info {id}");
            logger.Warning($"warning {id}");

            // Each record starts with "POST " at the beginning of a line; Skip(1) drops the empty
            // text before the first one.
            var requests = Regex.Split(File.ReadAllText(received), "^POST ", RegexOptions.Multiline).Skip(1).ToList();
            // ELK batches go to the path "/" with a JSON array as the body, so that prefix is cut
            // off and the arrays from several batches are flattened into one list.
            var elkEvents = requests.Where(r => r.StartsWith("/\n")).SelectMany(r => JArray.Parse(r.Substring(2))).ToList();
            Assert.Equal(new[] { $"info {id}", $"warning {id}" }, elkEvents.Select(e => (string)e["RenderedMessage"]));
            Assert.All(elkEvents, e => Assert.Equal("Tests", (string)e["Properties"]["module_name"]));
            Assert.All(elkEvents, e => Assert.Equal("http://payme", (string)e["Properties"]["PayMe.server"]));
            // A DSN with project 1 makes Sentry post to this envelope path. Exactly one envelope
            // means only the warning reached Sentry, not the info event.
            var envelope = Assert.Single(requests, r => r.StartsWith("/api/1/envelope/"));
            Assert.Contains($"warning {id}", envelope);

            // The same logger is reused here: with extended logging off, the next event must still
            // reach the file but add no POST to the collector.
            ConfigStorage.PluginConfig.IsEnabledExtendedLogging = false;
            logger.Info($"file only {id}");

            Assert.Contains($"[INF] file only {id}", ReadLogFile());
            Assert.Equal(requests.Count, Regex.Matches(File.ReadAllText(received), "^POST ", RegexOptions.Multiline).Count);
        }
        finally
        {
            // Runs even when an assert fails, so the collector process and the temp file never
            // outlive the test.
            collector.Kill();
            File.Delete(received);
        }
    }
}
