namespace Plugin.SailPlay.App.Helpers.Config
{
    using Clients.MtsPremium.Models;

    /// <summary>
    /// Настройки МТС в файле
    /// </summary>
    public class MtsConfigLoader : ConfigLoader<MtsConfig>
    {
        /// <summary>
        /// Load and Save both use MtsConfig.xml beside the plugin assembly.
        /// </summary>
        public MtsConfigLoader() : base("MtsConfig.xml")
        {
        }
    }
}
