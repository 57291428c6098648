/*
 * Shared base for the order windows. It holds the bound promocode state (text, status and
 * activation flag) and lets derived models check or clear a promocode through UsersClient and add
 * menu products to the order. Configuration comes from the static SailPlayConfig and PluginConfig
 * properties. These read PluginContext.AppCache and reload from their loaders only after the
 * one-minute absolute expiry has passed. Derived classes call CheckPromocode to fill all three
 * promocode properties from one service reply, and RemovePromocode, which they may extend, to
 * reset them. AddProduct either adds a product directly or sends it through the modifier selection
 * dialog.
 */
namespace Plugin.SailPlay.App.Wpf.Models
{
    using App.Helpers;
    using App.Helpers.Config;
    using App.Models;
    using Base;
    using Clients.SailPlay.Clients;
    using Clients.SailPlay.Models;
    using LazyCache;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;
    using Serilog;
    using System;
    using Views;

    /// <summary>
    /// Общая часть окон заказа: промокод SailPlay и добавление продуктов меню в заказ
    /// </summary>
    public abstract class OrderBaseModel : BaseModel
    {
        protected IViewManager ViewManager { get; }

        /// <summary>
        /// Target of every AddProduct call. It stays null when the parameterless constructor is
        /// used, and CanAddProduct then returns false.
        /// </summary>
        protected IOrder Order { get; }

        private string _promocode;

        public string Promocode
        {
            get => _promocode;
            set
            {
                // Raises a change notification only on a real change, so assigning the same text
                // again does not notify the view.
                if (_promocode != value)
                {
                    _promocode = value;
                    OnPropertyChanged();
                }
            }
        }

        private PromocodeHelper.PromocodeStatus _promocodeStatus;

        public PromocodeHelper.PromocodeStatus PromocodeStatus
        {
            get => _promocodeStatus;
            set
            {
                if (_promocodeStatus != value)
                {
                    _promocodeStatus = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _isPromocodeActivated;

        public bool IsPromocodeActivated
        {
            get => _isPromocodeActivated;
            set
            {
                if (_isPromocodeActivated != value)
                {
                    _isPromocodeActivated = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Leaves ViewManager and Order null.
        /// </summary>
        protected OrderBaseModel()
        {
        }

        protected OrderBaseModel(IViewManager viewManager, IOrder order)
        {
            ViewManager = viewManager;
            Order = order;
        }

        /// <summary>
        /// Операции iiko Front
        /// </summary>
        protected static Resto.Front.Api.IOperationService Operations => Resto.Front.Api.PluginContext.Operations;

        /// <summary>
        /// Настройки SailPlay из кэша, при его отсутствии из файла
        /// </summary>
        protected static SailPlayConfig SailPlayConfig =>
            PluginContext.AppCache.GetOrAdd(nameof(SailPlayConfig), () => new SailPlayConfigLoader().Load(), DateTimeOffset.Now.AddMinutes(1));

        /// <summary>
        /// Настройки плагина из кэша, при его отсутствии из файла
        /// </summary>
        protected static PluginConfig PluginConfig =>
            PluginContext.AppCache.GetOrAdd(nameof(PluginConfig), () => new PluginConfigLoader().Load(), DateTimeOffset.Now.AddMinutes(1));

        public void ShowPromocodeKeyboard()
        {
            try
            {
                // Opens the on-screen keyboard prefilled with the current promocode, and whatever
                // it returns replaces Promocode. Any exception is logged and swallowed, so a
                // keyboard failure leaves the previous value in place.
                Promocode = KeyboardHelper.ShowKeyboard(ViewManager, ViewModel.Window, CultureHelper.GetCultureString("string_promocode"), Promocode, 64);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Проверяет промокод в SailPlay; возвращает название его акции или причину отказа
        /// </summary>
        protected string CheckPromocode()
        {
            // Data may be null. Every later use of response goes through ?. so that a missing
            // reply counts as failure.
            var response = new UsersClient(SailPlayConfig, Log.Logger, PluginContext.AppCache).CheckPromocode(Promocode).Data;
            IsPromocodeActivated = response?.Status == Clients.SailPlay.Enums.ResponceStatus.Success;
            // Status follows the flag: Success when activated, Fail otherwise. Only
            // RemovePromocode sets Default.
            PromocodeStatus = IsPromocodeActivated ? PromocodeHelper.PromocodeStatus.Success : PromocodeHelper.PromocodeStatus.Fail;
            // When activated, response is known to be non-null, so Title is read directly.
            // Otherwise the reply's Message is returned, or a fixed unavailable text when there is
            // no reply or no message.
            return IsPromocodeActivated ? response.Title : response?.Message ?? "SailPlay недоступен";
        }

        public virtual void RemovePromocode()
        {
            // Resets all three promocode properties so the view returns to its unchecked state.
            Promocode = string.Empty;
            IsPromocodeActivated = false;
            PromocodeStatus = PromocodeHelper.PromocodeStatus.Default;
        }

        /// <summary>
        /// Добавляет продукт меню в заказ; продукт с модификаторами - через окно выбора модификаторов
        /// </summary>
        public void AddProduct(Guid? productId)
        {
            // Precondition: productId has a value. CanAddProduct checks this together with the
            // order and the product's existence.
            var product = Operations.GetProductById(productId.Value);
            // A product with at least one modifier goes through the modal selection window, which
            // adds the item itself. A product without modifiers is added here with no modifiers.
            if (product.Modifiers.Count > 0)
            {
                SelectModifierProductView.Generator(Order, product).ShowDialog();
            }
            else
            {
                Operations.AddOrderItem(Order, product, null);
            }
        }

        public bool CanAddProduct(Guid? productId)
        {
            // Needs an order, a product id, and an id that resolves to a product. Because &&
            // short-circuits, Value is never read when the id is null.
            return Order != null && productId.HasValue && Operations.GetProductById(productId.Value) != null;
        }

        public void ToOrder()
        {
            // Closes the window held by ViewModel; nothing on the order is changed here.
            ViewModel.Window.Close();
        }
    }
}
