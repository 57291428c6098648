// Заглушка API iiko Front (Resto.Front.Api): программа-хозяин, загружающая плагин, здесь недоступна.
// Содержит только те члены, что вызывает плагин. Лог и операции задаёт тот, кто играет роль хозяина (пример, тест).
namespace Resto.Front.Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;
    using Resto.Front.Api.V7.Data.Catalog;

    /// <summary>
    /// Плагин iiko Front
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>
    /// Лог iiko Front
    /// </summary>
    public interface ILog
    {
        void Error(string message);
        void Error(string message, Exception exception);
        void Info(string message);
        void Warn(string message);
    }

    /// <summary>
    /// Контекст плагина, который задаёт хозяин
    /// </summary>
    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }

    /// <summary>
    /// Операции iiko Front, вызываемые плагином
    /// </summary>
    public interface IOperationService
    {
        ITerminal GetHostTerminal();
        ITerminalsGroup GetHostTerminalsGroup();
        IRestaurant GetHostRestaurant();
        IDisposable AddButtonToPluginsMenu(string caption, Action<IViewManager> callback);
        IDisposable AddButtonToOrderEditScreen(string caption, Action<IViewManager, IOrder> callback);

        /// <summary>
        /// Продукт меню; null, если его нет
        /// </summary>
        IProduct GetProductById(Guid productId);

        /// <summary>
        /// Добавляет в заказ продукт с модификаторами (идентификатор модификатора → количество)
        /// </summary>
        void AddOrderItem(IOrder order, IProduct product, IDictionary<Guid, int> modifiers);

        void AddDiscount(IOrder order, string name, decimal sum);
        void DeleteDiscount(IOrder order, string name);
    }

    public interface ITerminal
    {
        Guid Id { get; }
        string Name { get; }
    }

    public interface ITerminalsGroup
    {
        Guid Id { get; }
        string Name { get; }
    }

    public interface IRestaurant
    {
        string Name { get; }
        string DepartmentCode { get; }
        string CompanyName { get; }
        Guid DepartmentId { get; }
    }

    /// <summary>
    /// Операции хозяина, хранящие данные терминала и зарегистрированные плагином кнопки
    /// </summary>
    public class OperationService : IOperationService, ITerminal, ITerminalsGroup, IRestaurant
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string GroupName { get; set; }
        public string RestaurantName { get; set; }
        public string DepartmentCode { get; set; }
        public string CompanyName { get; set; }
        public Guid DepartmentId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Кнопки меню плагинов по подписи
        /// </summary>
        public Dictionary<string, Action<IViewManager>> PluginsMenuButtons { get; } = new Dictionary<string, Action<IViewManager>>();

        /// <summary>
        /// Кнопки экрана заказа по подписи
        /// </summary>
        public Dictionary<string, Action<IViewManager, IOrder>> OrderEditScreenButtons { get; } = new Dictionary<string, Action<IViewManager, IOrder>>();

        /// <summary>
        /// Продукты меню
        /// </summary>
        public List<Product> Products { get; } = new List<Product>();

        Guid ITerminalsGroup.Id => DepartmentId;
        string ITerminalsGroup.Name => GroupName;
        string IRestaurant.Name => RestaurantName;

        public ITerminal GetHostTerminal() => this;
        public ITerminalsGroup GetHostTerminalsGroup() => this;
        public virtual IRestaurant GetHostRestaurant() => this;

        public IDisposable AddButtonToPluginsMenu(string caption, Action<IViewManager> callback) =>
            Add(PluginsMenuButtons, caption, callback);

        public IDisposable AddButtonToOrderEditScreen(string caption, Action<IViewManager, IOrder> callback) =>
            Add(OrderEditScreenButtons, caption, callback);

        public IProduct GetProductById(Guid productId) => Products.FirstOrDefault(p => p.Id == productId);

        public void AddOrderItem(IOrder order, IProduct product, IDictionary<Guid, int> modifiers)
            => ((Order)order).Items.Add(new OrderItem { Product = product, Modifiers = modifiers });

        public void AddDiscount(IOrder order, string name, decimal sum) => ((Order)order).Discounts[name] = sum;

        public void DeleteDiscount(IOrder order, string name) => ((Order)order).Discounts.Remove(name);

        private static IDisposable Add<T>(Dictionary<string, T> buttons, string caption, T callback)
        {
            buttons.Add(caption, callback);
            return new Registration(() => buttons.Remove(caption));
        }

        private sealed class Registration : IDisposable
        {
            private Action _remove;
            public Registration(Action remove) => _remove = remove;
            public void Dispose()
            {
                _remove?.Invoke();
                _remove = null;
            }
        }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    using System;
    using System.Collections.Generic;
    using Resto.Front.Api.V7.Data.Catalog;

    /// <summary>
    /// Заказ iiko Front
    /// </summary>
    public interface IOrder
    {
        Guid Id { get; }
    }

    /// <summary>
    /// Заказ хозяина в памяти: позиции и скидки по названию
    /// </summary>
    public class Order : IOrder
    {
        public Guid Id { get; } = Guid.NewGuid();
        public List<OrderItem> Items { get; } = new List<OrderItem>();
        public Dictionary<string, decimal> Discounts { get; } = new Dictionary<string, decimal>();
    }

    public class OrderItem
    {
        public IProduct Product { get; set; }
        public IDictionary<Guid, int> Modifiers { get; set; }
    }
}

namespace Resto.Front.Api.V7.Data.Catalog
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Продукт меню с модификаторами
    /// </summary>
    public interface IProduct
    {
        Guid Id { get; }
        string Name { get; }
        decimal Price { get; }
        IReadOnlyList<IProduct> Modifiers { get; }
        int MinModifiers { get; }
        int MaxModifiers { get; }
    }

    public class Product : IProduct
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public decimal Price { get; set; }
        public List<Product> ModifierProducts { get; } = new List<Product>();
        public IReadOnlyList<IProduct> Modifiers => ModifierProducts;
        public int MinModifiers { get; set; }
        public int MaxModifiers { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    using System;

    /// <summary>
    /// Номер модуля лицензии плагина; лицензию проверяет хозяин до создания плагина
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId) => ModuleId = moduleId;
        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.UI
{
    /// <summary>
    /// Диалоги iiko Front, доступные при нажатии кнопки
    /// </summary>
    public interface IViewManager
    {
        /// <summary>
        /// Запрашивает право у пользователя; null, если в праве отказано
        /// </summary>
        IUser ShowCheckPermissionPopup(string permissionCode, bool showCancel);

        /// <summary>
        /// Показывает экранную клавиатуру; null, если ввод отменён
        /// </summary>
        string ShowKeyboard(string caption, string initialText, int maxLength);
    }

    /// <summary>
    /// Пользователь, подтвердивший право
    /// </summary>
    public interface IUser
    {
    }
}
