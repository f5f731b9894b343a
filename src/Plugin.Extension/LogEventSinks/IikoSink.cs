using System;
using Serilog.Core;
using Serilog.Events;
using Resto.Front.Api;

namespace Plugin.Extension.LogEventSinks {
    public class IikoSink : ILogEventSink {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider) => _formatProvider = formatProvider;

        public void Emit(LogEvent logEvent) {
            // Rendering happens once here and the same text goes to every host log level below.
            var message = logEvent.RenderMessage(_formatProvider);

            // Only Error and Fatal carry the exception to the host log; exceptions on other levels
            // are dropped and only the message is kept.
            if (logEvent.Level >= LogEventLevel.Error &&
                logEvent.Exception != null) {
                PluginContext.Log.Error(message, logEvent.Exception);
            } else if (logEvent.Level >= LogEventLevel.Error) {
                PluginContext.Log.Error(message);
            } else if (logEvent.Level == LogEventLevel.Information) {
                PluginContext.Log.Info(message);
            } else {
                PluginContext.Log.Warn(message);
            }
        }
    }
}
