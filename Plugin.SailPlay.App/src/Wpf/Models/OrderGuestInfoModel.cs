/*
 * Backs the guest window opened for an order. It loads the guest's profile by phone through
 * UsersClient, pages the order and points histories five entries at a time, and maps product ids
 * from the reply to menu products. The constructor records the phone, sets write-off visibility
 * from PluginConfig, shows the guest-info panel and starts LoadGuest through RunLoadingOperation.
 * Points are written off as a named discount on the order and removed under the same name. The
 * promocode flow reuses CheckPromocode from the base class and stores its text in PromocodeTitle.
 * Each panel selector leaves exactly one of the four panels visible.
 */
namespace Plugin.SailPlay.App.Wpf.Models
{
    using App.Helpers;
    using App.Models;
    using Clients.SailPlay.Clients;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Информация о госте SailPlay для заказа: история, привилегии, предложения, баллы и промокод
    /// </summary>
    public class OrderGuestInfoModel : OrderBaseModel
    {
        /// <summary>
        /// Number of entries per history page, and also the step by which the paging methods move
        /// the start index.
        /// </summary>
        private const int PageSize = 5;
        /// <summary>
        /// Discount name used both to add and to delete the points discount, so both calls depend
        /// on this exact text.
        /// </summary>
        private const string PointsDiscountName = "SailPlay: оплата баллами";
        /// <summary>
        /// Full histories. They start empty so paging works before or without a successful load,
        /// and are replaced only by non-null lists from the reply.
        /// </summary>
        private List<OrderHistory> _ordersHistory = new List<OrderHistory>();
        private List<PointsHistory> _pointsHistory = new List<PointsHistory>();

        /// <summary>
        /// Guid.Empty when no order is attached.
        /// </summary>
        public Guid OrderId => Order?.Id ?? Guid.Empty;

        private string _phone;

        /// <summary>
        /// Номер телефона гостя
        /// </summary>
        public string Phone
        {
            get => _phone;
            set
            {
                if (!Equals(_phone, value))
                {
                    _phone = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _name;

        /// <summary>
        /// ФИО
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (!Equals(_name, value))
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _tags;

        /// <summary>
        /// Метки гостя
        /// </summary>
        public string Tags
        {
            get => _tags;
            set
            {
                if (!Equals(_tags, value))
                {
                    _tags = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Amount entered by the cashier; PointsActivate checks it against Balance before anything
        /// is written off.
        /// </summary>
        private int _points;

        /// <summary>
        /// Баллы к списанию
        /// </summary>
        public int Points
        {
            get => _points;
            set
            {
                if (!Equals(_points, value))
                {
                    _points = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Counts only confirmed points, and is 0 when the reply has no points block.
        /// </summary>
        private int _balance;

        /// <summary>
        /// Подтверждённые баллы гостя
        /// </summary>
        public int Balance
        {
            get => _balance;
            set
            {
                if (!Equals(_balance, value))
                {
                    _balance = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _isPointsActivated;

        /// <summary>
        /// Баллы списаны скидкой на заказ
        /// </summary>
        public bool IsPointsActivated
        {
            get => _isPointsActivated;
            set
            {
                if (!Equals(_isPointsActivated, value))
                {
                    _isPointsActivated = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from PluginConfig; Collapsed hides the write-off controls
        /// when the setting is off.
        /// </summary>
        private Visibility _enabledBonusWriteOff;

        /// <summary>
        /// Видимость списания баллов
        /// </summary>
        public Visibility EnabledBonusWriteOff
        {
            get => _enabledBonusWriteOff;
            set
            {
                if (!Equals(_enabledBonusWriteOff, value))
                {
                    _enabledBonusWriteOff = value;
                    OnPropertyChanged();
                }
            }
        }

        private Visibility _guestInfoVisibility;

        /// <summary>
        /// Видимость информации о госте
        /// </summary>
        public Visibility GuestInfoVisibility
        {
            get => _guestInfoVisibility;
            set
            {
                if (!Equals(_guestInfoVisibility, value))
                {
                    _guestInfoVisibility = value;
                    OnPropertyChanged();
                }
            }
        }

        private Visibility _ordersHistoryVisibility;

        /// <summary>
        /// Видимость истории заказов
        /// </summary>
        public Visibility OrdersHistoryVisibility
        {
            get => _ordersHistoryVisibility;
            set
            {
                if (!Equals(_ordersHistoryVisibility, value))
                {
                    _ordersHistoryVisibility = value;
                    OnPropertyChanged();
                }
            }
        }

        private Visibility _pointsHistoryVisibility;

        /// <summary>
        /// Видимость истории бонусных транзакций
        /// </summary>
        public Visibility PointsHistoryVisibility
        {
            get => _pointsHistoryVisibility;
            set
            {
                if (!Equals(_pointsHistoryVisibility, value))
                {
                    _pointsHistoryVisibility = value;
                    OnPropertyChanged();
                }
            }
        }

        private Visibility _privilegeVisibility;

        /// <summary>
        /// Видимость привилегий
        /// </summary>
        public Visibility PrivilegeVisibility
        {
            get => _privilegeVisibility;
            set
            {
                if (!Equals(_privilegeVisibility, value))
                {
                    _privilegeVisibility = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Holds whatever CheckPromocode returns, so it shows either the action title or the
        /// refusal text. RemovePromocode clears it.
        /// </summary>
        private string _promocodeTitle;

        /// <summary>
        /// Название акции промокода
        /// </summary>
        public string PromocodeTitle
        {
            get => _promocodeTitle;
            set
            {
                if (!Equals(_promocodeTitle, value))
                {
                    _promocodeTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<Product> _favoriteProductCollection;

        /// <summary>
        /// Избранные блюда
        /// </summary>
        public ObservableCollection<Product> FavoriteProductCollection
        {
            get => _favoriteProductCollection;
            set
            {
                if (!Equals(_favoriteProductCollection, value))
                {
                    _favoriteProductCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<Product> _bonusProductCollection;

        /// <summary>
        /// Бонусные блюда
        /// </summary>
        public ObservableCollection<Product> BonusProductCollection
        {
            get => _bonusProductCollection;
            set
            {
                if (!Equals(_bonusProductCollection, value))
                {
                    _bonusProductCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<Product> _recommendationProductCollection;

        /// <summary>
        /// Рекомендуемые блюда
        /// </summary>
        public ObservableCollection<Product> RecommendationProductCollection
        {
            get => _recommendationProductCollection;
            set
            {
                if (!Equals(_recommendationProductCollection, value))
                {
                    _recommendationProductCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<MarketingAction> _personalActionCollection;

        /// <summary>
        /// Персональные акции
        /// </summary>
        public ObservableCollection<MarketingAction> PersonalActionCollection
        {
            get => _personalActionCollection;
            set
            {
                if (!Equals(_personalActionCollection, value))
                {
                    _personalActionCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<OrderHistory> _ordersHistoryView;

        /// <summary>
        /// Страница истории заказов
        /// </summary>
        public ObservableCollection<OrderHistory> OrdersHistoryView
        {
            get => _ordersHistoryView;
            set
            {
                if (!Equals(_ordersHistoryView, value))
                {
                    _ordersHistoryView = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Zero-based offset into _ordersHistory. When moved by the paging methods it stays a
        /// multiple of PageSize: 0, 5, 10 and so on.
        /// </summary>
        private int _ordersHistoryIndexView;

        /// <summary>
        /// Начало страницы истории заказов
        /// </summary>
        public int OrdersHistoryIndexView
        {
            get => _ordersHistoryIndexView;
            set
            {
                if (!Equals(_ordersHistoryIndexView, value))
                {
                    _ordersHistoryIndexView = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<PointsHistory> _pointsHistoryView;

        /// <summary>
        /// Страница истории бонусных транзакций
        /// </summary>
        public ObservableCollection<PointsHistory> PointsHistoryView
        {
            get => _pointsHistoryView;
            set
            {
                if (!Equals(_pointsHistoryView, value))
                {
                    _pointsHistoryView = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _pointsHistoryIndexView;

        /// <summary>
        /// Начало страницы истории бонусных транзакций
        /// </summary>
        public int PointsHistoryIndexView
        {
            get => _pointsHistoryIndexView;
            set
            {
                if (!Equals(_pointsHistoryIndexView, value))
                {
                    _pointsHistoryIndexView = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<PrivilegeItem> _privilegeItemCollection;

        /// <summary>
        /// Привилегии
        /// </summary>
        public ObservableCollection<PrivilegeItem> PrivilegeItemCollection
        {
            get => _privilegeItemCollection;
            set
            {
                if (!Equals(_privilegeItemCollection, value))
                {
                    _privilegeItemCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        private ObservableCollection<SubscriptionItem> _subscriptionItemCollection;

        /// <summary>
        /// Подписки
        /// </summary>
        public ObservableCollection<SubscriptionItem> SubscriptionItemCollection
        {
            get => _subscriptionItemCollection;
            set
            {
                if (!Equals(_subscriptionItemCollection, value))
                {
                    _subscriptionItemCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Можно перейти к предыдущей странице истории заказов
        /// </summary>
        public bool CanUpOrdersHistoryIndexView => OrdersHistoryIndexView > 0;

        /// <summary>
        /// Можно перейти к следующей странице истории заказов
        /// </summary>
        public bool CanDownOrdersHistoryIndexView => OrdersHistoryIndexView + PageSize < _ordersHistory.Count;

        /// <summary>
        /// Можно перейти к предыдущей странице истории бонусных транзакций
        /// </summary>
        public bool CanUpPointsHistoryIndexView => PointsHistoryIndexView > 0;

        /// <summary>
        /// Можно перейти к следующей странице истории бонусных транзакций
        /// </summary>
        public bool CanDownPointsHistoryIndexView => PointsHistoryIndexView + PageSize < _pointsHistory.Count;

        /// <summary>
        /// Leaves the phone unset and every collection null; no guest is loaded.
        /// </summary>
        public OrderGuestInfoModel()
        {
        }

        public OrderGuestInfoModel(IViewManager viewManager, IOrder order, string phone) : base(viewManager, order)
        {
            // Backing fields are set directly, so construction raises no change notifications for
            // phone or write-off visibility.
            _phone = phone;
            _enabledBonusWriteOff = PluginConfig.EnabledBonusWriteOff ? Visibility.Visible : Visibility.Collapsed;
            // Opens on the guest-info panel and collapses the other three.
            GuestInfoSelect();
            // LoadGuest runs inside RunLoadingOperation from BaseModel. Everything it assigns
            // reaches the view through property notifications.
            RunLoadingOperation(LoadGuest);
        }

        private void LoadGuest()
        {
            var guest = new UsersClient(SailPlayConfig, Log.Logger, PluginContext.AppCache).GetUserInfo(Phone).Data;
            // A missing reply and a non-success status are handled alike. Only Name is set, to the
            // reply's message or a fixed unavailable text, and every other property keeps its
            // default.
            if (guest?.Status != Clients.SailPlay.Enums.ResponceStatus.Success)
            {
                Name = guest?.Message ?? "SailPlay недоступен";
                return;
            }

            Name = guest.Name;
            // Tags are joined with a comma and a space, so ["a", "b"] becomes "a, b". A null list
            // gives an empty string.
            Tags = string.Join(", ", guest.Tags ?? new List<string>());
            Balance = guest.Points?.Confirmed ?? 0;
            // A null list keeps the previous list, which starts empty, so paging never sees null.
            _ordersHistory = guest.Orders ?? _ordersHistory;
            _pointsHistory = guest.PointsHistory ?? _pointsHistory;
            // Both histories restart at the first page after each load.
            ShowOrdersHistoryPage(0);
            ShowPointsHistoryPage(0);
            PrivilegeItemCollection = new ObservableCollection<PrivilegeItem>(guest.Privileges ?? new List<PrivilegeItem>());
            SubscriptionItemCollection = new ObservableCollection<SubscriptionItem>(guest.Subscriptions ?? new List<SubscriptionItem>());
            // Product id lists from the reply become menu products; ids that are not in the menu
            // are dropped.
            FavoriteProductCollection = MenuProducts(guest.FavoriteProducts);
            BonusProductCollection = MenuProducts(guest.BonusProducts);
            RecommendationProductCollection = MenuProducts(guest.RecommendedProducts);
            PersonalActionCollection = new ObservableCollection<MarketingAction>(guest.Actions ?? new List<MarketingAction>());
        }

        /// <summary>
        /// Продукты меню iiko по идентификаторам из SailPlay; отсутствующие в меню пропускаются
        /// </summary>
        private static ObservableCollection<Product> MenuProducts(IEnumerable<string> ids)
        {
            // An id becomes null, and is filtered out, when it does not parse as a Guid or
            // GetProductById returns null for it. A null id list yields an empty collection.
            // Example: one valid menu id, the text "x", and a valid id absent from the menu give
            // one product. Only Id, Name and Price are copied into the view's Product.
            return new ObservableCollection<Product>((ids ?? Enumerable.Empty<string>())
                .Select(id => Guid.TryParse(id, out var productId) ? Operations.GetProductById(productId) : null)
                .Where(product => product != null)
                .Select(product => new Product { Id = product.Id, Name = product.Name, Price = product.Price }));
        }

        private void ShowOrdersHistoryPage(int index)
        {
            OrdersHistoryIndexView = index;
            // Skip and Take tolerate an index past the end and then give an empty page. Example
            // with 12 entries: index 0 shows entries 1–5, index 5 shows 6–10, and index 10 shows
            // 11–12.
            OrdersHistoryView = new ObservableCollection<OrderHistory>(_ordersHistory.Skip(index).Take(PageSize));
        }

        private void ShowPointsHistoryPage(int index)
        {
            PointsHistoryIndexView = index;
            PointsHistoryView = new ObservableCollection<PointsHistory>(_pointsHistory.Skip(index).Take(PageSize));
        }

        public void UpOrdersHistoryIndexView()
        {
            // Moves back one page; the guard stops at 0, so the index never goes negative.
            if (CanUpOrdersHistoryIndexView) ShowOrdersHistoryPage(OrdersHistoryIndexView - PageSize);
        }

        public void DownOrdersHistoryIndexView()
        {
            // Advances only while an entry exists beyond the current page. With 12 entries, 10 + 5
            // = 15 is not below 12, so paging stops at index 10. With exactly 10 entries, 5 + 5 =
            // 10 is not below 10, so it stops at 5.
            if (CanDownOrdersHistoryIndexView) ShowOrdersHistoryPage(OrdersHistoryIndexView + PageSize);
        }

        public void UpPointsHistoryIndexView()
        {
            // Same rule as the order history: steps back by PageSize and never below 0.
            if (CanUpPointsHistoryIndexView) ShowPointsHistoryPage(PointsHistoryIndexView - PageSize);
        }

        public void DownPointsHistoryIndexView()
        {
            // Same rule as the order history: advances only while entries remain past the current
            // page.
            if (CanDownPointsHistoryIndexView) ShowPointsHistoryPage(PointsHistoryIndexView + PageSize);
        }

        /// <summary>
        /// Each selector passes the name of the visibility property to show, and ShowPanel compares
        /// against the same nameof values.
        /// </summary>
        public void GuestInfoSelect() => ShowPanel(nameof(GuestInfoVisibility));

        public void OrdersHistorySelect() => ShowPanel(nameof(OrdersHistoryVisibility));

        public void PointsHistorySelect() => ShowPanel(nameof(PointsHistoryVisibility));

        public void PrivilegeSelect() => ShowPanel(nameof(PrivilegeVisibility));

        /// <summary>
        /// Показывает одну панель и скрывает остальные
        /// </summary>
        private void ShowPanel(string panel)
        {
            // All four properties are set on every call, so a name that matches none of them
            // collapses every panel.
            GuestInfoVisibility = panel == nameof(GuestInfoVisibility) ? Visibility.Visible : Visibility.Collapsed;
            OrdersHistoryVisibility = panel == nameof(OrdersHistoryVisibility) ? Visibility.Visible : Visibility.Collapsed;
            PointsHistoryVisibility = panel == nameof(PointsHistoryVisibility) ? Visibility.Visible : Visibility.Collapsed;
            PrivilegeVisibility = panel == nameof(PrivilegeVisibility) ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ShowPointsKeyboard()
        {
            try
            {
                // The entered text replaces Points only if it parses as an int; otherwise Points
                // is unchanged. Negative numbers parse too, and PointsActivate rejects them later.
                // Exceptions are logged and Points is left as it was.
                if (int.TryParse(KeyboardHelper.ShowKeyboard(ViewManager, ViewModel.Window, "Баллы", Points.ToString(), 9), out var points))
                {
                    Points = points;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Списывает баллы скидкой на заказ: больше нуля и не больше баланса
        /// </summary>
        public void PointsActivate()
        {
            // Rejects zero, negative amounts and amounts above the confirmed balance. Example:
            // with Balance 300, Points 350 returns without change, while Points 300 is accepted.
            if (Points <= 0 || Points > Balance)
            {
                return;
            }

            // Adds a discount under the fixed name with Points as its amount, then marks the
            // points as written off.
            Operations.AddDiscount(Order, PointsDiscountName, Points);
            IsPointsActivated = true;
        }

        public void ClearPoints()
        {
            // Deletes under the same fixed name that PointsActivate used, then resets the amount
            // and the flag.
            Operations.DeleteDiscount(Order, PointsDiscountName);
            Points = 0;
            IsPointsActivated = false;
        }

        public void PromocodeActivate()
        {
            // CheckPromocode runs inside RunLoadingOperation. Its return value, either the title
            // or the refusal reason, goes into PromocodeTitle, while the base class sets the
            // activation flag and status.
            RunLoadingOperation(() => PromocodeTitle = CheckPromocode());
        }

        public override void RemovePromocode()
        {
            // The base reset clears the text, flag and status; the title is cleared here because
            // only this model holds it.
            base.RemovePromocode();
            PromocodeTitle = null;
        }

        public void GoToBack()
        {
            // Closes the window; discounts and items already added to the order remain.
            ViewModel.Window.Close();
        }
    }
}
