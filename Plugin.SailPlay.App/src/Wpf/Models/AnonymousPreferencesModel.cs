/*
 * Backs the window for a guest without a phone. There the cashier can enter a SailPlay promocode,
 * activate or remove it, or go on without one. Activate checks the code on a background task and
 * reports the outcome through the three notification properties, and removal shows its own notice.
 * Each notification property raises PropertyChanged only when its value really changes.
 * CheckPromocode, IsPromocodeActivated, Promocode and PluginConfig are inherited from
 * OrderBaseModel.
 */
namespace Plugin.SailPlay.App.Wpf.Models
{
    using Controls.NotificationBar;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;
    using System;

    /// <summary>
    /// Заказ анонимного гостя: промокод SailPlay и блюдо-подарок
    /// </summary>
    internal class AnonymousPreferencesModel : OrderBaseModel
    {
        private NotificationType _notificationType;

        /// <summary>
        /// Тип уведомления
        /// </summary>
        public NotificationType NotificationType
        {
            get => _notificationType;
            set
            {
                if (!Equals(_notificationType, value))
                {
                    _notificationType = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _notificationTitle;

        /// <summary>
        /// Заголовок уведомления
        /// </summary>
        public string NotificationTitle
        {
            get => _notificationTitle;
            set
            {
                if (!Equals(_notificationTitle, value))
                {
                    _notificationTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _notificationText;

        /// <summary>
        /// Текст уведомления
        /// </summary>
        public string NotificationText
        {
            get => _notificationText;
            set
            {
                if (!Equals(_notificationText, value))
                {
                    _notificationText = value;
                    OnPropertyChanged();
                }
            }
        }

        private Guid? _cashbackGiftProductId;

        /// <summary>
        /// Уникальный идентификатор блюда-подарка для возвращения бонусов
        /// </summary>
        public Guid? CashbackGiftProductId
        {
            get => _cashbackGiftProductId;
            set
            {
                if (!Equals(_cashbackGiftProductId, value))
                {
                    _cashbackGiftProductId = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// This constructor leaves CashbackGiftProductId null.
        /// </summary>
        public AnonymousPreferencesModel()
        {
        }

        public AnonymousPreferencesModel(IViewManager viewManager, IOrder order) : base(viewManager, order)
        {
            // Sets the backing field directly, so no change event is raised during construction.
            _cashbackGiftProductId = PluginConfig.CashbackGiftProductId;
        }

        public void Activate()
        {
            RunLoadingOperation(() =>
            {
                var text = CheckPromocode();
                // Type and title follow IsPromocodeActivated as CheckPromocode leaves it, and the
                // returned text becomes the body. For example, an accepted code gives Success with
                // the title "Промокод принят".
                Notify(IsPromocodeActivated ? NotificationType.Success : NotificationType.Error,
                    IsPromocodeActivated ? "Промокод принят" : "Промокод не принят", text);
            });
        }

        public bool CanPromocodeActivate()
        {
            // Activation is offered only for non-blank input that is not already accepted.
            return !string.IsNullOrWhiteSpace(Promocode) && !IsPromocodeActivated;
        }

        public override void RemovePromocode()
        {
            base.RemovePromocode();
            // Besides showing the notice, this clears the notification text to null.
            Notify(NotificationType.Success, "Промокод удалён", null);
        }

        public void ClearingInput()
        {
            Promocode = string.Empty;
        }

        /// <summary>
        /// Продолжить можно без промокода или с принятым промокодом
        /// </summary>
        public bool CanContinue()
        {
            // Blank input returns true, and an accepted code returns true. A code that was typed
            // but not accepted returns false, so an unchecked code blocks continuing.
            return string.IsNullOrWhiteSpace(Promocode) || IsPromocodeActivated;
        }

        public void GoToBackPopUp()
        {
            // ViewModel must already be set by Attach, or this throws a NullReferenceException.
            ViewModel.Window.Close();
        }

        /// <summary>
        /// Sets the type first, then the title and text, and each raises its own change event.
        /// </summary>
        private void Notify(NotificationType type, string title, string text)
        {
            NotificationType = type;
            NotificationTitle = title;
            NotificationText = text;
        }
    }
}
