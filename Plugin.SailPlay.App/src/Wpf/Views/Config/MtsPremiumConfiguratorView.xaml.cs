namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    using Models.Config;
    using Resto.Front.Api.UI;
    using ViewModels.Config;

    /// <summary>
    /// Окно настроек МТС Премиум
    /// </summary>
    internal partial class MtsPremiumConfiguratorView
    {
        public MtsPremiumConfiguratorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью
        /// </summary>
        public static MtsPremiumConfiguratorView Generator(IViewManager viewManager)
        {
            // The viewManager is handed to the model. The window comes back from Attach already
            // bound.
            return new MtsPremiumConfiguratorViewModel().Attach(new MtsPremiumConfiguratorView(), new MtsPremiumConfiguratorModel(viewManager));
        }
    }
}
