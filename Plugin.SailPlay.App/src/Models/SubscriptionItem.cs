namespace Plugin.SailPlay.App.Models
{
    /// <summary>
    /// Подписка гостя
    /// </summary>
    public class SubscriptionItem
    {
        /// <summary>
        /// Only the name is kept; other response fields are not mapped.
        /// </summary>
        public string Name { get; set; }
    }
}
