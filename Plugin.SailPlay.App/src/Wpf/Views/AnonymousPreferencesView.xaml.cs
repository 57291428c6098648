namespace Plugin.SailPlay.App.Wpf.Views
{
    using Helpers;
    using Models;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;
    using ViewModels;

    /// <summary>
    /// Окно заказа анонимного гостя
    /// </summary>
    internal partial class AnonymousPreferencesView
    {
        public AnonymousPreferencesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью; отсканированный штрихкод становится промокодом
        /// </summary>
        public static AnonymousPreferencesView Generator(IViewManager viewManager, IOrder order)
        {
            var model = new AnonymousPreferencesModel(viewManager, order);
            // Attach returns the view it was given, now bound to the view-model and model.
            var view = new AnonymousPreferencesViewModel().Attach(new AnonymousPreferencesView(), model);
            // The scanner is not stored in a variable. Each scan assigns the barcode to
            // model.Promocode, which overwrites any promocode already entered.
            new BarcodeScanner(view, barcode => model.Promocode = barcode);
            return view;
        }
    }
}
