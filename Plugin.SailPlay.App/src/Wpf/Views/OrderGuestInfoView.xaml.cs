namespace Plugin.SailPlay.App.Wpf.Views
{
    using Helpers;
    using Models;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;
    using ViewModels;

    /// <summary>
    /// Окно гостя SailPlay в заказе
    /// </summary>
    public partial class OrderGuestInfoView
    {
        public OrderGuestInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью гостя по телефону; отсканированный штрихкод становится промокодом
        /// </summary>
        public static OrderGuestInfoView Generator(IViewManager viewManager, IOrder order, string phone)
        {
            var model = new OrderGuestInfoModel(viewManager, order, phone);
            // Attach returns the given view bound to the new view-model and to this model.
            var view = new OrderGuestInfoViewModel().Attach(new OrderGuestInfoView(), model);
            // The scanner is not stored in a variable. A scanned barcode replaces any promocode
            // already in the model.
            new BarcodeScanner(view, barcode => model.Promocode = barcode);
            return view;
        }
    }
}
