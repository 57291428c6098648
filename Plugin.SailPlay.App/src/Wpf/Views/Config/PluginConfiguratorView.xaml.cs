namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    using Models.Config;
    using Resto.Front.Api.UI;
    using ViewModels.Config;

    /// <summary>
    /// Окно настроек плагина
    /// </summary>
    internal partial class PluginConfiguratorView
    {
        public PluginConfiguratorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью настроек плагина
        /// </summary>
        public static PluginConfiguratorView Generator(IViewManager viewManager)
        {
            // The model receives the viewManager. Attach binds the new window and returns it.
            return new PluginConfiguratorViewModel()
                .Attach(new PluginConfiguratorView(), new PluginConfiguratorModel(viewManager));
        }
    }
}
