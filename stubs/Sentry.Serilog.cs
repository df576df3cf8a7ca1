// Stand-in for the Sentry.Serilog package, which no registry here serves.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public sealed class SentrySerilogOptions : SentryOptions
    {
        /// <summary>
        /// Left unset, both levels are Verbose here, so every event is both captured and
        /// breadcrumbed, unlike Sentry.Serilog, whose defaults are Information for breadcrumbs and
        /// Error for events.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }

        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return configuration.Sink(new SentrySink(options, SentrySdk.Init(options)));
        }
    }

    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options, IDisposable sdk)
        {
            this.options = options;
            this.sdk = sdk;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            // SentryLevel runs one step below LogEventLevel, which starts with Verbose.
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }

            // After the capture, so an event doesn't carry itself as a breadcrumb.
            if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: Enum.Parse<BreadcrumbLevel>(level.ToString()));
            }
        }

        // Sends what is pending.
        public void Dispose()
        {
            sdk.Dispose();
        }
    }
}
