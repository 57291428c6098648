namespace Plugin.SailPlay.App.Helpers.Config
{
    using Clients.SailPlay.Models;

    /// <summary>
    /// Настройки SailPlay в файле
    /// </summary>
    public class SailPlayConfigLoader : ConfigLoader<SailPlayConfig>
    {
        /// <summary>
        /// Load and Save both use SailPlayConfig.xml beside the plugin assembly.
        /// </summary>
        public SailPlayConfigLoader() : base("SailPlayConfig.xml")
        {
        }
    }
}
