// Заглушка Sentry.Serilog (NuGet его не отдаёт): приёмник Serilog, передающий события пакету Sentry.
namespace Sentry.Serilog
{
    using System;
    using global::Serilog.Core;
    using global::Serilog.Events;

    /// <summary>
    /// Настройки Sentry с уровнями событий Serilog
    /// </summary>
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    /// <summary>
    /// Приёмник, отправляющий события Serilog в Sentry
    /// </summary>
    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            // This stub initializes the Sentry SDK in every case, whereas Sentry.Serilog does so
            // only when InitializeSdk is set and a Dsn is given.
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                // Here the event gets only message, level and exception, whereas Sentry.Serilog
                // also copies the log event's properties into it.
                var sentryEvent = new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = ToSentryLevel(logEvent.Level),
                    Logger = "Serilog"
                };
                SentrySdk.CaptureEvent(sentryEvent);
            }
            else if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: ToBreadcrumbLevel(logEvent.Level));
            }
        }

        private static SentryLevel ToSentryLevel(LogEventLevel level) =>
            level == LogEventLevel.Fatal ? SentryLevel.Fatal
            : level == LogEventLevel.Error ? SentryLevel.Error
            : level == LogEventLevel.Warning ? SentryLevel.Warning
            : level == LogEventLevel.Information ? SentryLevel.Info
            : SentryLevel.Debug;

        private static BreadcrumbLevel ToBreadcrumbLevel(LogEventLevel level) =>
            level == LogEventLevel.Fatal ? BreadcrumbLevel.Fatal
            : level == LogEventLevel.Error ? BreadcrumbLevel.Error
            : level == LogEventLevel.Warning ? BreadcrumbLevel.Warning
            : level == LogEventLevel.Information ? BreadcrumbLevel.Info
            : BreadcrumbLevel.Debug;

        public void Dispose() => _sdk.Dispose();
    }
}

namespace Serilog
{
    using System;
    using Serilog.Configuration;
    using Sentry.Serilog;

    public static class SentrySinkExtensions
    {
        /// <summary>
        /// Добавляет приёмник Sentry с заданными настройками
        /// </summary>
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure?.Invoke(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }
}
