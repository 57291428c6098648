namespace Plugin.SailPlay.App.Wpf.Views
{
    using Models;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.V7.Data.Catalog;
    using ViewModels;

    /// <summary>
    /// Окно выбора модификаторов продукта
    /// </summary>
    public partial class SelectModifierProductView
    {
        public SelectModifierProductView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Создаёт окно с вью-моделью и моделью
        /// </summary>
        public static SelectModifierProductView Generator(IOrder order, IProduct product)
        {
            // The model copies the product name, its limits and its modifiers when it is built.
            // Attach returns the bound window.
            return new SelectModifierProductViewModel().Attach(new SelectModifierProductView(), new SelectModifierProductModel(order, product));
        }
    }
}
