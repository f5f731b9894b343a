/*
 * Lets Serilog configuration send events to IikoSink, which writes them to the host plugin log.
 * The optional format provider is handed to the sink for rendering messages.
 */
using System;
using Plugin.Extension.LogEventSinks;
using Serilog.Configuration;

namespace Plugin.Extension {
    public static class LoggerSinkConfigurationExtensions {
        public static Serilog.LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null) {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
