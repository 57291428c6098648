namespace Plugin.SailPlay.Clients.SailPlay.Models
{
    using System.Collections.Generic;
    using App.Models;

    /// <summary>
    /// Гость SailPlay с историей, привилегиями и предложениями
    /// </summary>
    public class UserInfoResponse : BaseResponse
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public List<string> Tags { get; set; }
        public UserPoints Points { get; set; }
        /// <summary>
        /// Lists stay null when the field is absent from the response, so check them before
        /// iterating.
        /// </summary>
        public List<OrderHistory> Orders { get; set; }
        public List<PointsHistory> PointsHistory { get; set; }
        public List<PrivilegeItem> Privileges { get; set; }
        public List<SubscriptionItem> Subscriptions { get; set; }

        /// <summary>
        /// Идентификаторы продуктов меню iiko
        /// </summary>
        public List<string> FavoriteProducts { get; set; }
        /// <summary>
        /// Same string-list form as FavoriteProducts; null when absent from the response.
        /// </summary>
        public List<string> BonusProducts { get; set; }
        public List<string> RecommendedProducts { get; set; }
        public List<MarketingAction> Actions { get; set; }
    }

    /// <summary>
    /// Баллы гостя
    /// </summary>
    public class UserPoints
    {
        public int Confirmed { get; set; }
        public int Unconfirmed { get; set; }
    }

    /// <summary>
    /// Проверка промокода: название акции промокода
    /// </summary>
    public class PromocodeResponse : BaseResponse
    {
        public string Title { get; set; }
    }
}
