/*
 * Connects an AnonymousPreferencesModel to WPF bindings without holding any state of its own. Each
 * bindable property forwards its get and set to the model, and each command wraps a model method,
 * sometimes with a model-side check that decides whether it can run. Getters return defaults
 * (null, None, false, Default) when Model is missing. Setters and the model calls have no such
 * fallback, so they rely on the constructor having installed an AnonymousPreferencesModel. Every
 * read of a command property builds a new RelayCommand instance.
 */
using Plugin.SailPlay.App.Helpers;
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Controls.NotificationBar;
using Plugin.SailPlay.App.Wpf.Models;
using System;

namespace Plugin.SailPlay.App.Wpf.ViewModels
{
    /// <summary>
    /// Представляет вью-модель окна "Настройки анонима"
    /// </summary>
    internal class AnonymousPreferencesViewModel : BaseViewModel
    {
        /// <summary>
        /// Конкретная модель
        /// </summary>
        public new AnonymousPreferencesModel Model
        {
            get
            {
                // The `as` cast yields null when base.Model holds some other model type, which is
                // why the getters below use `?.` and fall back to defaults.
                return (base.Model as AnonymousPreferencesModel);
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
                // Unlike the getter, this assignment has no null guard, so it throws
                // NullReferenceException if Model is null.
                Model.Promocode = value;
            }
        }

        /// <summary>
        /// Описывает тип уведомления
        /// </summary>
        public NotificationType NotificationType
        {
            get
            {
                // Without a model the view sees NotificationType.None, so the notification binding
                // gets a defined value instead of null.
                return Model?.NotificationType ?? NotificationType.None;
            }
            set
            {
                Model.NotificationType = value;
            }
        }

        /// <summary>
        /// Описывает заголовок уведомления
        /// </summary>
        public string NotificationTitle
        {
            get
            {
                return Model?.NotificationTitle;
            }
            set
            {
                Model.NotificationTitle = value;
            }
        }

        /// <summary>
        /// Описывает текст уведомления
        /// </summary>
        public string NotificationText
        {
            get
            {
                return Model?.NotificationText;
            }
            set
            {
                Model.NotificationText = value;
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
        /// Статус промокода
        /// </summary>
        public PromocodeHelper.PromocodeStatus PromocodeStatus
        {
            get
            {
                // Without a model the status reads as PromocodeHelper.PromocodeStatus.Default.
                return Model?.PromocodeStatus ?? PromocodeHelper.PromocodeStatus.Default;
            }
            set
            {
                Model.PromocodeStatus = value;
            }
        }

        /// <summary>
        /// Уникальный идентификатор блюда-подарка для возвращения бонусов
        /// </summary>
        public Guid? CashbackGiftProductId
        {
            get
            {
                return Model?.CashbackGiftProductId;
            }
            set
            {
                Model.CashbackGiftProductId = value;
            }
        }

        #region RelayCommand

        /// <summary>
        /// Команда для добавления закусок
        /// </summary>
        public RelayCommand<Guid?> AddProductCommand
        {
            get
            {
                // The bound command parameter is the product id. Whether it can run is decided per
                // id by Model.CanAddProduct, and it is false when there is no model.
                return new RelayCommand<Guid?>(
                    productId =>
                    {
                        Model?.AddProduct(productId);
                    },
                    productId =>
                    {
                        return Model?.CanAddProduct(productId) ?? false;
                    });
            }
        }

        /// <summary>
        /// Команда для очистки поля ввода 
        /// </summary>
        public RelayCommand ClearingInputCommand
        {
            get
            {
                // The command is enabled only when Promocode is non-empty. This goes through this
                // class's property, so a missing model gives null and disables it. A
                // whitespace-only code still enables it.
                return new RelayCommand(
                    _ =>
                    {
                        Model?.ClearingInput();
                    },
                    _ => !string.IsNullOrEmpty(Promocode)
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
        /// Команда для активации промокода
        /// </summary>
        public RelayCommand PromocodeActivateCommand
        {
            get
            {
                // Activation is allowed only when Model.CanPromocodeActivate returns true, and it
                // is false when there is no model.
                return new RelayCommand(
                     _ =>
                     {
                         Model?.Activate();
                     },
                     _ => Model?.CanPromocodeActivate() ?? false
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
        /// Команда для закрытия попап окна
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.GoToBackPopUp();
                    }
                );
            }
        }

        /// <summary>
        /// Команда для закрытия попап окна и возврата на окно заказа
        /// </summary>
        public RelayCommand ToOrderCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        Model?.ToOrder();
                    });
            }
        }

        /// <summary>
        /// Команда для продолжения оплаты
        /// </summary>
        public RelayCommand ContinueCommand
        {
            get
            {
                // This executes the same Model.ToOrder call as ToOrderCommand. The difference is
                // that it is gated by Model.CanContinue, so it is disabled when that returns false
                // or there is no model.
                return new RelayCommand(
                    _ => Model?.ToOrder(),
                    _ =>
                    {
                        return Model?.CanContinue() ?? false;
                    }
                );
            }
        }

        #endregion RelayCommand

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public AnonymousPreferencesViewModel() : base()
        {
            // A model already assigned by the base constructor is kept, and a new one is created
            // only when base.Model is null. If the existing model is of another type, the Model
            // property above returns null.
            base.Model = base.Model ?? new AnonymousPreferencesModel();
        }
    }
}
