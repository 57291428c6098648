namespace Plugin.SailPlay.App.Models
{
    using System;

    /// <summary>
    /// Настройки плагина
    /// </summary>
    public class PluginConfig
    {
        /// <summary>
        /// Оплата бонусами SailPlay по скидке
        /// </summary>
        public bool EnabledBonusWriteOff { get; set; }

        /// <summary>
        /// Лояльность "МТС кэшбэк"
        /// </summary>
        public bool EnabledMtsCashback { get; set; }

        /// <summary>
        /// Служба отправки и отмены чеков
        /// </summary>
        public bool EnabledChequeProcessor { get; set; }

        /// <summary>
        /// Лояльность "МТС Премиум"
        /// </summary>
        public bool EnabledMtsPremium { get; set; }

        /// <summary>
        /// Расширенное логгирование
        /// </summary>
        public bool IsEnabledExtendedLogging { get; set; }

        /// <summary>
        /// Уникальный идентификатор блюда-подарка для возвращения бонусов
        /// </summary>
        public Guid? CashbackGiftProductId { get; set; }
    }
}
