// Stand-in for the Sentry.Serilog package, which the registry does not serve:
// only the members Logger calls. The Sentry package itself does the sending.
using System;
using Sentry;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    /// <summary>
    /// Sends each Serilog event at or above MinimumEventLevel to Sentry as an event, and each at or
    /// above MinimumBreadcrumbLevel as a breadcrumb, through a SentrySdk that the sink initializes
    /// from these options and disposes along with itself.
    /// </summary>
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;

        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration sinkConfiguration, Action<SentrySerilogOptions> configureOptions)
        {
            var options = new SentrySerilogOptions();
            configureOptions(options);
            return sinkConfiguration.Sink(new SentrySink(options));
        }
    }

    internal class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions Options;

        private readonly IDisposable Sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            Options = options;
            Sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            var level = ToSentryLevel(logEvent.Level);

            if (logEvent.Level >= Options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }

            if (logEvent.Level >= Options.MinimumBreadcrumbLevel)
            {
                // BreadcrumbLevel runs one below SentryLevel: Debug is -1 there, 0 here.
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)((int)level - 1));
            }
        }

        public void Dispose()
        {
            Sdk.Dispose();
        }

        private static SentryLevel ToSentryLevel(LogEventLevel level)
        {
            switch (level)
            {
                case LogEventLevel.Fatal: return SentryLevel.Fatal;
                case LogEventLevel.Error: return SentryLevel.Error;
                case LogEventLevel.Warning: return SentryLevel.Warning;
                case LogEventLevel.Information: return SentryLevel.Info;
                default: return SentryLevel.Debug;
            }
        }
    }
}
