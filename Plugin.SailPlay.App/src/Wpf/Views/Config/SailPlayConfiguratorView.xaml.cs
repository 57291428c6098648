namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    using Models.Config;
    using Resto.Front.Api.UI;
    using ViewModels.Config;

    /// <summary>
    /// Окно настроек SailPlay
    /// </summary>
    internal partial class SailPlayConfiguratorView
    {
        public SailPlayConfiguratorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью
        /// </summary>
        public static SailPlayConfiguratorView Generator(IViewManager viewManager)
        {
            // The viewManager goes to the model. The returned window comes from Attach.
            return new SailPlayConfiguratorViewModel().Attach(new SailPlayConfiguratorView(), new SailPlayConfiguratorModel(viewManager));
        }
    }
}
