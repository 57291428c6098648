namespace Plugin.Tests
{
    using System;
    using Plugin.LogEventSinks;
    using Plugin.SailPlay.App.Helpers.Config;
    using Plugin.SailPlay.App.Models;
    using Resto.Front.Api;
    using Serilog.Events;
    using Serilog.Parsing;
    using Xunit;

    public class PluginTests
    {
        [Fact]
        public void StartRegistersButtonsAndLogsThroughIikoSink_DisposeRemovesThem()
        {
            var log = new RecordingLog();
            var operations = new OperationService();
            PluginContext.Log = log;
            PluginContext.Operations = operations;

            var plugin = new EntryPoint();
            Assert.Contains("SailPlay: настройки плагина", operations.PluginsMenuButtons.Keys);
            Assert.Contains(log.Lines, line => line.StartsWith("WARN Start project:\"iiko-sailplay\""));

            plugin.Dispose();
            Assert.Empty(operations.PluginsMenuButtons);
            Assert.Equal("INFO Plugin stopped.", log.Lines[log.Lines.Count - 1]);
            Assert.DoesNotContain(log.Lines, line => line.StartsWith("ERROR"));
        }

        [Fact]
        public void IikoSinkMapsLevels()
        {
            var log = new RecordingLog();
            PluginContext.Log = log;
            var sink = new IikoSink(null);

            sink.Emit(Event(LogEventLevel.Error, new InvalidOperationException("сбой")));
            sink.Emit(Event(LogEventLevel.Error, null));
            sink.Emit(Event(LogEventLevel.Information, null));
            sink.Emit(Event(LogEventLevel.Debug, null));
            sink.Emit(Event(LogEventLevel.Fatal, null));

            Assert.Equal(new[] { "ERROR текст | сбой", "ERROR текст", "INFO текст", "WARN текст", "WARN текст" }, log.Lines);
        }

        [Fact]
        public void PluginConfigLoaderSavesThenLoads()
        {
            new PluginConfigLoader().Save(new PluginConfig { EnabledMtsCashback = true, IsEnabledExtendedLogging = true });

            var config = new PluginConfigLoader().Load();

            Assert.True(config.EnabledMtsCashback && config.IsEnabledExtendedLogging);
            Assert.False(config.EnabledBonusWriteOff || config.EnabledChequeProcessor || config.EnabledMtsPremium);
        }

        private static LogEvent Event(LogEventLevel level, Exception exception) =>
            new LogEvent(DateTimeOffset.Now, level, exception, new MessageTemplateParser().Parse("текст"), new LogEventProperty[0]);
    }
}
