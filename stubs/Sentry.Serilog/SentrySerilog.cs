// Stand-in for Sentry.Serilog, which no registry serves: a Serilog sink that hands log events
// to the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog {
    public class SentrySerilogOptions : SentryOptions {
        /// <summary>
        /// Both levels default to Verbose in this stub, so every event is captured unless set,
        /// unlike Sentry.Serilog, whose defaults are Information for breadcrumbs and Error for
        /// events.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure) {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable {
        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options) {
            _options = options;
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent) {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= _options.MinimumEventLevel) {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) {
                    Message = message,
                    // Serilog's levels from Debug up are Sentry's levels from Debug up, one higher.
                    Level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1)
                });
            } else if (logEvent.Level >= _options.MinimumBreadcrumbLevel) {
                SentrySdk.AddBreadcrumb(message);
            }
        }

        public void Dispose() {
            SentrySdk.Flush();
            _sdk.Dispose();
        }
    }
}
