/*
 * Backs the modifier selection window that AddProduct opens for products with modifiers. The
 * constructor copies the product's name and its minimum and maximum modifier counts. It also turns
 * each product modifier into a SelectedModifierItem carrying the modifier's id and name.
 * AddModifier, RemoveModifier and ClearModifiers change item Amount values and the running
 * SelectedModifiers total together, so the total tracks the sum of amounts and stays between 0 and
 * MaxModifiers. AcceptModifierToOrder then adds the product with the chosen amounts, but only once
 * the minimum is met.
 */
namespace Plugin.SailPlay.App.Wpf.Models
{
    using App.Models;
    using Base;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.V7.Data.Catalog;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Выбор модификаторов продукта перед добавлением в заказ
    /// </summary>
    public class SelectModifierProductModel : BaseModel
    {
        /// <summary>
        /// After construction, only AcceptModifierToOrder reads the order and product.
        /// </summary>
        private readonly IOrder _order;
        private readonly IProduct _product;

        private ObservableCollection<SelectedModifierItem> _modifiersItems;

        /// <summary>
        /// Модификаторы продукта
        /// </summary>
        public ObservableCollection<SelectedModifierItem> ModifiersItems
        {
            get => _modifiersItems;
            set
            {
                if (!Equals(_modifiersItems, value))
                {
                    _modifiersItems = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _productName;

        /// <summary>
        /// Имя продукта
        /// </summary>
        public string ProductName
        {
            get => _productName;
            set
            {
                if (!Equals(_productName, value))
                {
                    _productName = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Upper bound that AddModifier enforces on the total across all modifiers, not on each
        /// modifier separately.
        /// </summary>
        private int _maxModifiers;

        /// <summary>
        /// Максимальное количество модификаторов
        /// </summary>
        public int MaxModifiers
        {
            get => _maxModifiers;
            set
            {
                if (!Equals(_maxModifiers, value))
                {
                    _maxModifiers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Checked only when the selection is accepted.
        /// </summary>
        private int _minModifiers;

        /// <summary>
        /// Минимальное количество модификаторов
        /// </summary>
        public int MinModifiers
        {
            get => _minModifiers;
            set
            {
                if (!Equals(_minModifiers, value))
                {
                    _minModifiers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Running total of all Amount values, kept in step by the add, remove and clear methods.
        /// </summary>
        private int _selectedModifiers;

        /// <summary>
        /// Выбранное количество модификаторов
        /// </summary>
        public int SelectedModifiers
        {
            get => _selectedModifiers;
            set
            {
                if (!Equals(_selectedModifiers, value))
                {
                    _selectedModifiers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Leaves the order, the product and ModifiersItems null.
        /// </summary>
        public SelectModifierProductModel()
        {
        }

        public SelectModifierProductModel(IOrder order, IProduct product)
        {
            _order = order;
            _product = product;
            _productName = product.Name;
            _minModifiers = product.MinModifiers;
            _maxModifiers = product.MaxModifiers;
            // SelectedModifiers is not set here and starts at 0.
            _modifiersItems = new ObservableCollection<SelectedModifierItem>(
                product.Modifiers.Select(modifier => new SelectedModifierItem { Id = modifier.Id, Name = modifier.Name }));
        }

        public void AddModifier(object item)
        {
            // The cap applies to the total. With MaxModifiers 3 and amounts 2 and 1, a further add
            // on either item is ignored. The parameter must be a SelectedModifierItem, or the cast
            // throws.
            if (SelectedModifiers < MaxModifiers)
            {
                ((SelectedModifierItem)item).Amount++;
                SelectedModifiers++;
            }
        }

        public void RemoveModifier(object item)
        {
            var modifier = (SelectedModifierItem)item;
            // Only an item with a positive Amount is decreased, so neither the item nor the total
            // drops below zero.
            if (modifier.Amount > 0)
            {
                modifier.Amount--;
                SelectedModifiers--;
            }
        }

        public void ClearModifiers()
        {
            // Zeroes every item and then the total, keeping the two consistent.
            foreach (var modifier in ModifiersItems)
            {
                modifier.Amount = 0;
            }

            SelectedModifiers = 0;
        }

        /// <summary>
        /// Добавляет продукт с выбранными модификаторами в заказ, если их не меньше минимума, и закрывает окно
        /// </summary>
        public void AcceptModifierToOrder(object parameter)
        {
            // With MinModifiers 1 and nothing selected, accepting does nothing and the window
            // stays open.
            if (SelectedModifiers < MinModifiers)
            {
                return;
            }

            // Only items with a positive Amount are passed, keyed by modifier id. ToDictionary
            // throws if the product's modifier list repeats an id.
            Resto.Front.Api.PluginContext.Operations.AddOrderItem(_order, _product,
                ModifiersItems.Where(modifier => modifier.Amount > 0).ToDictionary(modifier => modifier.Id, modifier => modifier.Amount));
            // The window closes only after the item has been added.
            ViewModel.Window.Close();
        }
    }
}
