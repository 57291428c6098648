namespace Plugin.Tests
{
    using System;
    using System.Collections.Generic;
    using Plugin.LogEventSinks;
    using Plugin.SailPlay.App.Helpers.Config;
    using Plugin.SailPlay.App.Models;
    using Plugin.SailPlay.App.Wpf.Enums;
    using Plugin.SailPlay.App.Wpf.Models.Config;
    using Plugin.SailPlay.Clients.MtsPremium.Models;
    using Plugin.SailPlay.Clients.SailPlay.Models;
    using Resto.Front.Api;
    using Serilog.Events;
    using Serilog.Parsing;
    using Xunit;

    public class PluginTests
    {
        /// <summary>
        /// Runs with a host that has a restaurant and with one whose GetHostRestaurant returns
        /// null. Start must register all buttons and log no ERROR in both cases.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StartRegistersButtonsAndLogsThroughIikoSink_DisposeRemovesThem(bool hostHasRestaurant)
        {
            var log = new RecordingLog();
            var operations = hostHasRestaurant ? new OperationService() : new NoRestaurantOperations();
            // PluginContext is static, so Log and Operations must be set before EntryPoint is
            // created.
            PluginContext.Log = log;
            PluginContext.Operations = operations;

            var plugin = new EntryPoint();
            // Buttons are keyed by caption, so the captions must match exactly.
            Assert.Equal(new[] { "SailPlay: настройки плагина", "SailPlay: настройки SailPlay", "SailPlay: настройки МТС кэшбэк", "SailPlay: настройки МТС Премиум" },
                operations.PluginsMenuButtons.Keys);
            Assert.Equal(new[] { "SailPlay" }, operations.OrderEditScreenButtons.Keys);
            Assert.Contains(log.Lines, line => line.StartsWith("WARN Start project:\"iiko-sailplay\""));

            plugin.Dispose();
            Assert.Empty(operations.PluginsMenuButtons);
            Assert.Empty(operations.OrderEditScreenButtons);
            // "Plugin stopped." must be the last line written on dispose.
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
            // Fatal and Debug both arrive as WARN because the sink treats only Error and
            // Information specially.
            sink.Emit(Event(LogEventLevel.Fatal, null));

            Assert.Equal(new[] { "ERROR текст | сбой", "ERROR текст", "INFO текст", "WARN текст", "WARN текст" }, log.Lines);
        }

        [Fact]
        public void ConfigLoadersSaveThenLoad_DefaultsWhenFileMissing()
        {
            var giftId = Guid.NewGuid();
            // Each value is loaded back through a new loader instance, so it comes from storage
            // and not from the object that saved it.
            new PluginConfigLoader().Save(new PluginConfig { EnabledMtsCashback = true, IsEnabledExtendedLogging = true, CashbackGiftProductId = giftId });
            new SailPlayConfigLoader().Save(new SailPlayConfig { StoreDepartmentId = "1520", StoreDepartmentKey = "key", PinCode = "4321", Server = "http://127.0.0.1:1/" });
            new MtsConfigLoader().Save(new MtsConfig { Server = "http://127.0.0.1:2/", AuthorizationToken = "token", LocationId = "loc-7" });

            var config = new PluginConfigLoader().Load();
            Assert.True(config.EnabledMtsCashback && config.IsEnabledExtendedLogging);
            // Flags that were not set before saving come back false.
            Assert.False(config.EnabledBonusWriteOff || config.EnabledChequeProcessor || config.EnabledMtsPremium);
            Assert.Equal(giftId, config.CashbackGiftProductId);
            var sailPlay = new SailPlayConfigLoader().Load();
            Assert.Equal(new[] { "1520", "key", "4321", "http://127.0.0.1:1/" },
                new[] { sailPlay.StoreDepartmentId, sailPlay.StoreDepartmentKey, sailPlay.PinCode, sailPlay.Server });
            var mts = new MtsConfigLoader().Load();
            Assert.Equal(new[] { "http://127.0.0.1:2/", "token", "loc-7" }, new[] { mts.Server, mts.AuthorizationToken, mts.LocationId });

            // The scanner config is never saved here, so Load returns the defaults COM1, 9600 and
            // 8.
            var scanner = new BarcodeScannerConfigLoader().Load();
            Assert.Equal(new object[] { "COM1", 9600, 8 }, new object[] { scanner.PortName, scanner.BaudRate, scanner.DataBits });
        }

        [Fact]
        public void EditingCheckedSettingsResetsAccessWithNotice()
        {
            // Access starts at Success. Editing a checked setting resets it to None and raises
            // Access before the edited property's own notice.
            var sailPlay = new SailPlayConfiguratorModel(null) { Access = AccessStatus.Success };
            var mts = new MtsCashbackConfiguratorModel(null) { Access = AccessStatus.Success };
            var changed = new List<string>();
            sailPlay.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            mts.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            sailPlay.PinCode = "0000";
            mts.AuthorizationToken = "other";

            Assert.Equal(new[] { "Access", "PinCode", "Access", "AuthorizationToken" }, changed);
            Assert.Equal(AccessStatus.None, sailPlay.Access);
            Assert.Equal(AccessStatus.None, mts.Access);
        }

        private sealed class NoRestaurantOperations : OperationService
        {
            public override IRestaurant GetHostRestaurant() => null;
        }

        /// <summary>
        /// The template "текст" has no properties, so it renders as the same text.
        /// </summary>
        private static LogEvent Event(LogEventLevel level, Exception exception) =>
            new LogEvent(DateTimeOffset.Now, level, exception, new MessageTemplateParser().Parse("текст"), new LogEventProperty[0]);
    }
}
