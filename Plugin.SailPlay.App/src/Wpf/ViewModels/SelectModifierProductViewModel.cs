/*
 * Exposes a SelectModifierProductModel to the modifier-selection view. The enable rules for its
 * commands come from the counters SelectedModifiers and MaxModifiers. The string and collection
 * properties tolerate a missing model. The integer properties and the commands dereference Model
 * directly, so they need the model the constructor creates. Accept and clear need at least one
 * selected modifier, and add needs fewer selected than the maximum.
 */
using Plugin.SailPlay.App.Models;
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models;
using Resto.Front.Api.V7.Data.Catalog;
using System.Collections.ObjectModel;

namespace Plugin.SailPlay.App.Wpf.ViewModels
{
    /// <summary>
    /// Представляет вью-модель выбора модификаторов блюда
    /// </summary>
    public class SelectModifierProductViewModel : BaseViewModel
    {
        /// <summary>
        /// The `as` cast returns null if base.Model is not a SelectModifierProductModel.
        /// </summary>
        public new SelectModifierProductModel Model
        {
            get { return (base.Model as SelectModifierProductModel); }
        }
        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public SelectModifierProductViewModel() : base()
        {
            // An existing base.Model is kept, and a fresh SelectModifierProductModel is created
            // only when none is set.
            base.Model = base.Model ?? new SelectModifierProductModel();
        }

        /// <summary>
        /// Коллекция моделей выбранных модификаторов
        /// </summary>
        public ObservableCollection<SelectedModifierItem> ModifiersItems
        {
            get
            {
                return Model?.ModifiersItems;
            }
            set
            {
                Model.ModifiersItems = value;
            }
        }
        /// <summary>
        /// Имя продуктов
        /// </summary>
        public string ProductName
        {
            get
            {
                return Model?.ProductName;
            }
            set
            {
                Model.ProductName = value;
            }
        }

        /// <summary>
        /// Макисмальное количество модификаторов
        /// </summary>
        public int MaxModifiers
        {
            get
            {
                // There is no null-conditional here, so reading this with a null Model throws
                // instead of returning 0.
                return Model.MaxModifiers;
            }
            set
            {
                Model.MaxModifiers = value;
            }
        }

        /// <summary>
        /// Минимальное количество модификаторов
        /// </summary>
        public int MinModifiers
        {
            get
            {
                return Model.MinModifiers;
            }
            set
            {
                Model.MinModifiers = value;
            }
        }
        /// <summary>
        /// Выбранное количество модификаторов
        /// </summary>
        public int SelectedModifiers
        {
            get
            {
                return Model.SelectedModifiers;
            }
            set
            {
                Model.SelectedModifiers = value;
            }
        }
        #region Commands
        /// <summary>
        /// Команда добавления выбранных модификаторов в заказ
        /// </summary>
        public RelayCommand AcceptModifierToOrderCommand
        {
            get
            {
                // The method group binds to the Model instance current when this getter runs,
                // while the predicate lambda re-reads Model on every check. For example,
                // SelectedModifiers 0 disables accepting.
                return new RelayCommand(
                    Model.AcceptModifierToOrder,
                    _ => Model.SelectedModifiers > 0
                );
            }
        }
        /// <summary>
        /// Команда очищения всех выбранных модификаторов
        /// </summary>
        public RelayCommand ClearModifierCommand
        {
            get
            {
                return new RelayCommand(
                    _ => Model.ClearModifiers(),
                    _ => Model.SelectedModifiers > 0
                );
            }
        }
        /// <summary>
        /// Команда для добавления модификаторов
        /// </summary>
        public RelayCommand AddModificatorCommand
        {
            get
            {
                // Adding is enabled while SelectedModifiers is below MaxModifiers. For example,
                // with Max 3 and Selected 2 it is enabled, and at Selected 3 it is disabled. With
                // Max 0 it is never enabled.
                return new RelayCommand(
                    Model.AddModifier,
                    _ => Model.SelectedModifiers < Model.MaxModifiers
                );
            }
        }
        /// <summary>
        /// Команда для удаления модификаторов
        /// </summary>
        public RelayCommand RemoveModificatorCommand
        {
            get
            {
                // No count-based predicate is supplied here, unlike the accept and clear commands.
                return new RelayCommand(
                    Model.RemoveModifier
                );
            }
        }
        #endregion Commands
    }
}
