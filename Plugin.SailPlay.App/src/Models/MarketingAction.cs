namespace Plugin.SailPlay.App.Models
{
    /// <summary>
    /// Маркетинговая акция гостя
    /// </summary>
    public class MarketingAction
    {
        /// <summary>
        /// Both strings come from SailPlay and stay null when a field is absent.
        /// </summary>
        public string Name { get; set; }

        public string Description { get; set; }
    }
}
