namespace Plugin.SailPlay.Clients.MtsPremium.Models
{
    /// <summary>
    /// Настройки подключения к МТС
    /// </summary>
    public class MtsConfig
    {
        /// <summary>
        /// Адрес API сервера МТС
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Токен авторизации
        /// </summary>
        public string AuthorizationToken { get; set; }

        /// <summary>
        /// Уникальный идентификатор торговой точки
        /// </summary>
        public string LocationId { get; set; }
    }

    /// <summary>
    /// Торговая точка МТС
    /// </summary>
    public class LocationData
    {
        /// <summary>
        /// Filled by RestSharp from the response body; a missing field leaves the property null.
        /// </summary>
        public string Id { get; set; }
        public string Address { get; set; }
    }
}
