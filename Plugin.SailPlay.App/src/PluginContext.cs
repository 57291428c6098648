namespace Plugin.SailPlay
{
    using Awesome.Iiko.ViewSession;
    using LazyCache;
    using Plugin.SailPlay.App.Helpers.Config;
    using Plugin.SailPlay.App.Models;
    using Plugin.SailPlay.Clients.MtsPremium.Models;

    /// <summary>
    /// Общие данные плагина
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Кэш настроек
        /// </summary>
        public static IAppCache AppCache { get; private set; }

        /// <summary>
        /// Настройки МТС
        /// </summary>
        public static MtsConfig MtsConfig { get; private set; }

        /// <summary>
        /// Сеанс окон плагина
        /// </summary>
        public static ViewSession ViewSession { get; private set; }

        /// <summary>
        /// Загружает настройки и создаёт кэш и сеанс окон
        /// </summary>
        public static void Initialize()
        {
            // The cache must exist before the plugin config is added to it.
            AppCache = new CachingService();
            // Stored under nameof(PluginConfig), the key readers must use.
            AppCache.Add(nameof(PluginConfig), new PluginConfigLoader().Load());
            // A single shared object; the configurator later updates its fields in place.
            MtsConfig = new MtsConfigLoader().Load();
            ViewSession = new ViewSession();
        }
    }
}
