/*
 * Forwards Serilog events to the host's static PluginContext.Log. The extension method registers
 * one sink that holds the format provider, and Emit renders each event's message with it before
 * choosing the host method by level. PluginContext.Log is read again on every event, so it must be
 * set before the first event is logged.
 */
using System;
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension
{
    public static class IikoSinkExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration configuration, IFormatProvider formatProvider)
        {
            return configuration.Sink(new IikoSink(formatProvider));
        }
    }

    // Writes each event into the host's plugin log at its own level.
    public sealed class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            this.formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(formatProvider);
            // Fatal ranks above Error and lands here too; Verbose, Debug and Information all fall
            // through to Info.
            if (logEvent.Level >= LogEventLevel.Error)
            {
                PluginContext.Log.Error(message, logEvent.Exception);
            }
            else if (logEvent.Level == LogEventLevel.Warning)
            {
                PluginContext.Log.Warn(message);
            }
            else
            {
                PluginContext.Log.Info(message);
            }
        }
    }
}
