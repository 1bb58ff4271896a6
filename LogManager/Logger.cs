/*
 * Writes info, warning and error messages through Serilog. Each call builds a fresh Serilog
 * logger, writes one message and disposes the logger. Every message goes to a file in the service
 * log folder, named by date and the current process. When the plugin config turns on extended
 * logging, the same message also goes to an HTTP endpoint and to Sentry, tagged with build, module
 * and PayMe identifiers. Config is read again on each call, so changes in ConfigStorage apply from
 * the next message.
 */
using ConfigManager;
using ConfigManager.Helpers;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Diagnostics;
using System.IO;

namespace LogManager
{
    public interface ILogger
    {
        void Info(string message);

        void Warning(string message);

        void Error(string message);

        void Error(Exception ex, string message);
    }

    public class Logger : ILogger
    {
        private const string PROJECT_PROPERTY_NAME = "project";
        private const string SOURCE_PROPERTY_NAME = "source";
        private const string RELEASE_PROPERTY_NAME = "release";
        private const string RELEASE_TYPE_PROPERTY_NAME = "release_type";
        private const string MODULE_NAME_PROPERTY_NAME = "module_name";
        private const string PAYME_SERVER_PROPERTY_NAME = "PayMe.server";
        private const string PAYME_CASH_REGISTER_ID_PROPERTY_NAME = "PayMe.cash_register_id";

        /// <summary>
        /// Set once by the constructor. It appears only as an enrichment property and Sentry tag
        /// under extended logging, never in the file output template.
        /// </summary>
        private readonly string ModuleName;

        public Logger(string moduleName)
        {
            ModuleName = moduleName;
        }

        public void Info(string message)
        {
            // Disposing at the end of the using block closes the sinks, so each message pays for
            // setting up and tearing down a whole logger.
            using (var logger = GetSerilogLogger())
            {
                logger.Information(message);
            }
        }

        public void Warning(string message)
        {
            using (var logger = GetSerilogLogger())
            {
                logger.Warning(message);
            }
        }

        public void Error(string message)
        {
            using (var logger = GetSerilogLogger())
            {
                logger.Error(message);
            }
        }

        public void Error(Exception ex, string message)
        {
            using (var logger = GetSerilogLogger())
            {
                logger.Error(ex, message);
            }
        }

        private Serilog.Core.Logger GetSerilogLogger()
        {
            // Used both in the log file name and as the source property, so separate processes
            // write to separate files.
            var processName = Process.GetCurrentProcess().ProcessName;

            var loggerConfig = new LoggerConfiguration()
                .WriteTo
                .File(
                    Path.Combine(PathHelper.ServiceLogsFolderPath, $"{DateTime.Now:dd-MM-yyyy}_{processName}.log"),
                    restrictedToMinimumLevel: LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 1024 * 1024 * 1024,
                    retainedFileCountLimit: 31);

            // The ?. and == true together treat a null PluginConfig as extended logging switched
            // off.
            if (ConfigStorage.PluginConfig?.IsEnabledExtendedLogging == true)
            {
                loggerConfig = loggerConfig
                    .Enrich.WithProperty(PROJECT_PROPERTY_NAME, BuildInfo.PROJECT_NAME)
                    .Enrich.WithProperty(SOURCE_PROPERTY_NAME, processName)
                    .Enrich.WithProperty(RELEASE_PROPERTY_NAME, BuildInfo.RELEASE_VERSION)
                    .Enrich.WithProperty(RELEASE_TYPE_PROPERTY_NAME, BuildInfo.RELEASE_TYPE)
                    .Enrich.WithProperty(MODULE_NAME_PROPERTY_NAME, ModuleName)
                    .Enrich.WithProperty(PAYME_SERVER_PROPERTY_NAME, ConfigStorage.PayMeConfig?.Server)
                    .Enrich.WithProperty(PAYME_CASH_REGISTER_ID_PROPERTY_NAME, ConfigStorage.PayMeConfig?.CashRegisterId)
                    .WriteTo
                    .Http(
                        ConfigStorage.PluginConfig.ElkUrl,
                        batchPostingLimit: 1000)
                    .WriteTo
                    .Sentry(o =>
                    {
                        o.Dsn = ConfigStorage.PluginConfig.SentryDsn;
                        // Lets Sentry attach default personal data, such as user and machine
                        // details, to its events.
                        o.SendDefaultPii = true;
                        o.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                        o.Environment = BuildInfo.RELEASE_TYPE;
                        o.Release = BuildInfo.RELEASE_VERSION;
                        // Info messages never reach Sentry; only warnings and errors become
                        // breadcrumbs or events.
                        o.MinimumBreadcrumbLevel = LogEventLevel.Warning;
                        o.MinimumEventLevel = LogEventLevel.Warning;

                        // These options are created anew on every call, so the Add calls do not
                        // collide with keys left from earlier messages. PayMe values are null when
                        // PayMeConfig is null.
                        o.DefaultTags.Add(PROJECT_PROPERTY_NAME, BuildInfo.PROJECT_NAME);
                        o.DefaultTags.Add(SOURCE_PROPERTY_NAME, processName);
                        o.DefaultTags.Add(RELEASE_PROPERTY_NAME, BuildInfo.RELEASE_VERSION);
                        o.DefaultTags.Add(RELEASE_TYPE_PROPERTY_NAME, BuildInfo.RELEASE_TYPE);
                        o.DefaultTags.Add(MODULE_NAME_PROPERTY_NAME, ModuleName);
                        o.DefaultTags.Add(PAYME_SERVER_PROPERTY_NAME, ConfigStorage.PayMeConfig?.Server);
                        o.DefaultTags.Add(PAYME_CASH_REGISTER_ID_PROPERTY_NAME, ConfigStorage.PayMeConfig?.CashRegisterId);
                    });
            }

            return loggerConfig.CreateLogger();
        }
    }
}
