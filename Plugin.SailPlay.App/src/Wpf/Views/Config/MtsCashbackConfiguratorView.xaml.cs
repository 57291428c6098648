namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    using Models.Config;
    using Resto.Front.Api.UI;
    using ViewModels.Config;

    /// <summary>
    /// Окно настроек МТС кэшбэк
    /// </summary>
    internal partial class MtsCashbackConfiguratorView
    {
        public MtsCashbackConfiguratorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью
        /// </summary>
        public static MtsCashbackConfiguratorView Generator(IViewManager viewManager)
        {
            // The same viewManager reaches the model, which builds the settings. Attach returns
            // the bound window.
            return new MtsCashbackConfiguratorViewModel().Attach(new MtsCashbackConfiguratorView(), new MtsCashbackConfiguratorModel(viewManager));
        }
    }
}
