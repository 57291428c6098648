namespace Plugin.SailPlay.App.Helpers.Config
{
    using App.Models;

    /// <summary>
    /// Настройки плагина в файле
    /// </summary>
    public class PluginConfigLoader : ConfigLoader<PluginConfig>
    {
        /// <summary>
        /// Load and Save both use PluginConfig.xml beside the plugin assembly.
        /// </summary>
        public PluginConfigLoader() : base("PluginConfig.xml")
        {
        }
    }
}
