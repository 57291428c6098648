using Plugin.SailPlay.App.Helpers;
using Plugin.SailPlay.App.Models;
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.ViewModels
{
    /// <summary>
    /// Представляет вью-модель окна "Информация о гости" заказа
    /// </summary>
    public class OrderGuestInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new OrderGuestInfoModel Model
        {
            get
            {
                // The `as` cast yields null if the base model is of another type. Getters below
                // guard with `?.`, but setters do not.
                return (base.Model as OrderGuestInfoModel);
            }
        }

        /// <summary>
        /// Уникальный идентификатор открытого заказа
        /// </summary>
        public Guid OrderId => Model?.OrderId ?? Guid.Empty;

        /// <summary>
        /// Номер телефона
        /// </summary>
        public string Phone
        {
            get
            {
                return Model?.Phone;
            }
            set
            {
                // There is no null check here, so this throws NullReferenceException without a
                // model. This class raises no PropertyChanged itself.
                Model.Phone = value;
            }
        }

        /// <summary>
        /// ФИО
        /// </summary>
        public string Name
        {
            get
            {
                return Model?.Name;
            }
            set
            {
                Model.Name = value;
            }
        }

        /// <summary>
        /// Метки гостя
        /// </summary>
        public string Tags
        {
            get
            {
                return Model?.Tags;
            }
            set
            {
                Model.Tags = value;
            }
        }

        /// <summary>
        /// Промокод
        /// </summary>
        public string Promocode
        {
            get
            {
                return Model?.Promocode;
            }
            set
            {
                Model.Promocode = value;
            }
        }

        /// <summary>
        /// Количество бонусных баллов
        /// </summary>
        public int Points
        {
            get
            {
                // 0 when there is no model. The setter below throws in that case.
                return Model?.Points ?? 0;
            }
            set
            {
                Model.Points = value;
            }
        }

        /// <summary>
        /// Баланс гостя
        /// </summary>
        public int Balance
        {
            get
            {
                return Model?.Balance ?? 0;
            }
            set
            {
                Model.Balance = value;
            }
        }

        /// <summary>
        /// Описывает свойство списания бонусов
        /// </summary>
        public bool IsPointsActivated
        {
            get
            {
                // Without a model, write-off counts as not activated.
                return Model?.IsPointsActivated ?? false;
            }
            set
            {
                Model.IsPointsActivated = value;
            }
        }

        /// <summary>
        /// Описывает свойство активации промокода
        /// </summary>
        public bool IsPromocodeActivated
        {
            get
            {
                return Model?.IsPromocodeActivated ?? false;
            }
            set
            {
                Model.IsPromocodeActivated = value;
            }
        }

        /// <summary>
        /// Определяет возможность списания бонусов по скидке
        /// </summary>
        public Visibility EnabledBonusWriteOff
        {
            get
            {
                // The fallback is Hidden, not Collapsed, so WPF still reserves the element's
                // layout space.
                return Model?.EnabledBonusWriteOff ?? Visibility.Hidden;
            }
            set
            {
                Model.EnabledBonusWriteOff = value;
            }
        }

        /// <summary>
        /// Определяет видимость панели информации о госте
        /// </summary>
        public Visibility GuestInfoVisibility
        {
            get
            {
                // Hidden without a model. The Select commands below compare against Visible, so a
                // missing model leaves them enabled.
                return Model?.GuestInfoVisibility ?? Visibility.Hidden;
            }
            set
            {
                Model.GuestInfoVisibility = value;
            }
        }

        /// <summary>
        /// Определяет видимость заказов
        /// </summary>
        public Visibility OrdersHistoryVisibility
        {
            get
            {
                return Model?.OrdersHistoryVisibility ?? Visibility.Hidden;
            }
            set
            {
                Model.OrdersHistoryVisibility = value;
            }
        }

        /// <summary>
        /// Определяет видимость истории бонусных транзакций
        /// </summary>
        public Visibility PointsHistoryVisibility
        {
            get
            {
                return Model?.PointsHistoryVisibility ?? Visibility.Hidden;
            }
            set
            {
                Model.PointsHistoryVisibility = value;
            }
        }

        /// <summary>
        /// Определяет видимость списка привелегий
        /// </summary>
        public Visibility PrivilegeVisibility
        {
            get
            {
                return Model?.PrivilegeVisibility ?? Visibility.Hidden;
            }
            set
            {
                Model.PrivilegeVisibility = value;
            }
        }

        /// <summary>
        /// Статус промокода
        /// </summary>
        public PromocodeHelper.PromocodeStatus PromocodeStatus
        {
            get
            {
                // Default status when there is no model.
                return Model?.PromocodeStatus ?? PromocodeHelper.PromocodeStatus.Default;
            }
            set
            {
                Model.PromocodeStatus = value;
            }
        }

        /// <summary>
        /// Заголовок промокода
        /// </summary>
        public string PromocodeTitle
        {
            get
            {
                // Without a model, the localized "string_promocode" text is shown instead of a
                // model title.
                return Model?.PromocodeTitle ?? CultureHelper.GetCultureString("string_promocode");
            }
            set
            {
                Model.PromocodeTitle = value;
            }
        }

        /// <summary>
        /// Определяет, пуста ли коллекция избранных блюд для покупок
        /// </summary>
        public bool IsFavoriteProductCollectionEmpty
        {
            get
            {
                // A null collection and an empty one both count as empty. This value is computed
                // on read, so no change notice for it comes from this class.
                return FavoriteProductCollection == null || !(FavoriteProductCollection.Count > 0);
            }
        }

        /// <summary>
        /// Определяет, пуста ли коллекция бонусных блюд
        /// </summary>
        public bool IsBonusProductCollectionEmpty
        {
            get
            {
                return BonusProductCollection == null || !(BonusProductCollection.Count > 0);
            }
        }

        /// <summary>
        /// Определяет, пуста ли коллекция рекомендуемых блюд
        /// </summary>
        public bool IsRecommendationProductCollectionEmpty
        {
            get
            {
                return RecommendationProductCollection == null || !(RecommendationProductCollection.Count > 0);
            }
        }

        /// <summary>
        /// Определяет, пуста ли коллекция персональных акций
        /// </summary>
        public bool IsPersonalActionCollectionEmpty
        {
            get
            {
                return PersonalActionCollection == null || !(PersonalActionCollection.Count > 0);
            }
        }

        /// <summary>
        /// Коллекция избранных блюд для покупок
        /// </summary>
        public ObservableCollection<Product> FavoriteProductCollection
        {
            get
            {
                // Null when there is no model. The IsFavoriteProductCollectionEmpty check above
                // treats that as empty.
                return Model?.FavoriteProductCollection;
            }

            set
            {
                Model.FavoriteProductCollection = value;
            }
        }

        /// <summary>
        /// Коллекция бонусных блюд
        /// </summary>
        public ObservableCollection<Product> BonusProductCollection
        {
            get
            {
                return Model?.BonusProductCollection;
            }

            set
            {
                Model.BonusProductCollection = value;
            }
        }

        /// <summary>
        /// Коллекция рекомендуемых блюд
        /// </summary>
        public ObservableCollection<Product> RecommendationProductCollection
        {
            get
            {
                return Model?.RecommendationProductCollection;
            }

            set
            {
                Model.RecommendationProductCollection = value;
            }
        }

        /// <summary>
        /// Коллекция персональных акций
        /// </summary>
        public ObservableCollection<MarketingAction> PersonalActionCollection
        {
            get
            {
                return Model?.PersonalActionCollection;
            }

            set
            {
                Model.PersonalActionCollection = value;
            }
        }

        /// <summary>
        /// Коллекция заказов
        /// </summary>
        public ObservableCollection<OrderHistory> OrdersHistoryView
        {
            get
            {
                // Read-only here, so the collection can only be replaced through the model.
                return Model?.OrdersHistoryView;
            }
        }

        /// <summary>
        /// Текущий индекс коллекции заказов
        /// </summary>
        public int OrdersHistoryIndexView
        {
            get
            {
                // Index 0 when there is no model.
                return Model?.OrdersHistoryIndexView ?? 0;
            }
        }


        /// <summary>
        /// Коллекция бонусных транзакций
        /// </summary>
        public ObservableCollection<PointsHistory> PointsHistoryView
        {
            get
            {
                return Model?.PointsHistoryView;
            }
        }

        /// <summary>
        /// Текущий индекс коллекции бонусных транзакций
        /// </summary>
        public int PointsHistoryIndexView
        {
            get
            {
                return Model?.PointsHistoryIndexView ?? 0;
            }
        }

        /// <summary>
        /// Коллекция привелегий
        /// </summary>
        public ObservableCollection<PrivilegeItem> PrivilegeItemCollection
        {
            get
            {
                return Model?.PrivilegeItemCollection;
            }
        }

        /// <summary>
        /// Коллекция подписок
        /// </summary>
        public ObservableCollection<SubscriptionItem> SubscriptionItemCollection
        {
            get
            {
                return Model?.SubscriptionItemCollection;
            }
        }

        /// <summary>
        /// Команда для добавления блюда по скидке в заказ
        /// </summary>
        public RelayCommand<Guid?> AddProductCommand
        {
            get
            {
                // Every read of this property builds a new command instance. The binding keeps
                // whichever instance it read.
                return new RelayCommand<Guid?>(
                    productId =>
                    {
                        Model?.AddProduct(productId);
                    },
                    productId =>
                    {
                        // Disabled when there is no model, regardless of productId.
                        return Model?.CanAddProduct(productId) ?? false;
                    });
            }
        }

        /// <summary>
        /// Команда для закрытия попап окна
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                // No can-execute delegate is given, so the command stays enabled. Without a model,
                // Execute does nothing.
                return new RelayCommand(
                    _ =>
                    {
                        Model?.GoToBack();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для закрытия окна и возврата оформления заказа
        /// </summary>
        public RelayCommand ToOrderCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.ToOrder();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для отображения виртуальной клавиатуры для ввода бонусных баллов
        /// </summary>
        public RelayCommand PointsKeyboardCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.ShowPointsKeyboard();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для отображения виртуальной клавиатуры для ввода промокода
        /// </summary>
        public RelayCommand PromocodeKeyboardCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.ShowPromocodeKeyboard();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для применения бонусных баллов
        /// </summary>
        public RelayCommand PointsActivateCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.PointsActivate();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для очистки поля ввода бонусных баллов
        /// </summary>
        public RelayCommand ClearPoints
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.ClearPoints();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для активации промокода
        /// </summary>
        public RelayCommand PromocodeActivateCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.PromocodeActivate();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для удаления промокода
        /// </summary>
        public RelayCommand RemovePromocode
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.RemovePromocode();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для выбора и показа информации о госте
        /// </summary>
        public RelayCommand GuestInfoSelectCommand
        {
            get
            {
                // Disabled while the guest panel is already visible, so selecting it again is not
                // possible.
                return new RelayCommand(
                    _ => Model?.GuestInfoSelect(),
                    _ => GuestInfoVisibility != Visibility.Visible
                );
            }
        }

        /// <summary>
        /// Команда для перемещения вверх по коллекции заказов
        /// </summary>
        public RelayCommand UpOrdersHistoryIndexViewCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.UpOrdersHistoryIndexView();
                    },
                    _ =>
                    {
                        // Without a model, moving up is disabled.
                        return Model?.CanUpOrdersHistoryIndexView ?? false;
                    }
                );
            }
        }

        /// <summary>
        /// Команда для перемещения вниз по коллекции заказов
        /// </summary>
        public RelayCommand DownOrdersHistoryIndexViewCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.DownOrdersHistoryIndexView();
                    },
                    _ =>
                    {
                        // Without a model, moving down is disabled.
                        return Model?.CanDownOrdersHistoryIndexView ?? false;
                    });
            }
        }

        /// <summary>
        /// Команда для выбора и показа истории заказов гостя
        /// </summary>
        public RelayCommand OrdersHistorySelectCommand
        {
            get
            {
                // Enabled only while the orders history panel is not visible.
                return new RelayCommand(
                    _ => Model?.OrdersHistorySelect(),
                    _ => OrdersHistoryVisibility != Visibility.Visible
                );
            }
        }

        /// <summary>
        /// Команда для перемещения вверх по коллекции истории бонусных транзакций
        /// </summary>
        public RelayCommand UpPointsHistoryIndexViewCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.UpPointsHistoryIndexView();
                    },
                    _ =>
                    {
                        return Model?.CanUpPointsHistoryIndexView ?? false;
                    }
                );
            }
        }

        /// <summary>
        /// Команда для перемещения вниз по коллекции истории бонусных транзакций
        /// </summary>
        public RelayCommand DownPointsHistoryIndexViewCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.DownPointsHistoryIndexView();
                    },
                    _ =>
                    {
                        return Model?.CanDownPointsHistoryIndexView ?? false;
                    });
            }
        }

        /// <summary>
        /// Команда для выбора и показа истории бонусных транзакций гостя
        /// </summary>
        public RelayCommand PointsHistorySelectCommand
        {
            get
            {
                return new RelayCommand(
                    _ => Model?.PointsHistorySelect(),
                    _ => PointsHistoryVisibility != Visibility.Visible
                );
            }
        }

        /// <summary>
        /// Команда для выбора и показа привелегий
        /// </summary>
        public RelayCommand PrivilegeSelectCommand
        {
            get
            {
                return new RelayCommand(
                    _ => Model?.PrivilegeSelect(),
                    _ => PrivilegeVisibility != Visibility.Visible
                );
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public OrderGuestInfoViewModel() : base()
        {
            // A model already set by the base constructor is kept. Otherwise a new
            // OrderGuestInfoModel is created.
            base.Model = base.Model ?? new OrderGuestInfoModel();
        }
    }
}
