namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    using Models.Config;
    using ViewModels.Config;

    /// <summary>
    /// Окно подтверждения торговой точки МТС
    /// </summary>
    public partial class CheckingPointSaleDataView
    {
        public CheckingPointSaleDataView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью
        /// </summary>
        public static CheckingPointSaleDataView Generator(string address)
        {
            // The address is passed to the model as given. The returned window is the one Attach
            // bound to the view-model.
            return new CheckingPointSaleDataViewModel().Attach(new CheckingPointSaleDataView(), new CheckingPointSaleDataModel(address));
        }
    }
}
