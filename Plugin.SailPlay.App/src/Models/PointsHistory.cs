namespace Plugin.SailPlay.App.Models
{
    using System;

    /// <summary>
    /// Бонусная транзакция гостя в SailPlay
    /// </summary>
    public class PointsHistory
    {
        public DateTime Date { get; set; }

        public string Action { get; set; }

        /// <summary>
        /// Points is a signed integer, and its sign is kept as received.
        /// </summary>
        public int Points { get; set; }
    }
}
