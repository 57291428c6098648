namespace Plugin.SailPlay.Clients.SailPlay.Models
{
    /// <summary>
    /// Настройки подключения к SailPlay
    /// </summary>
    public class SailPlayConfig
    {
        /// <summary>
        /// Уникальный идентификатор торговой точки
        /// </summary>
        public string StoreDepartmentId { get; set; }

        /// <summary>
        /// Ключ магазина
        /// </summary>
        public string StoreDepartmentKey { get; set; }

        /// <summary>
        /// Код продажи
        /// </summary>
        public string PinCode { get; set; }

        /// <summary>
        /// Адрес API сервера SailPlay
        /// </summary>
        public string Server { get; set; }
    }
}
