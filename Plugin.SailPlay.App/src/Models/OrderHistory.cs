namespace Plugin.SailPlay.App.Models
{
    using System;

    /// <summary>
    /// Заказ из истории гостя в SailPlay
    /// </summary>
    public class OrderHistory
    {
        public DateTime Date { get; set; }

        public string Number { get; set; }

        /// <summary>
        /// Price is decimal, so money amounts stay exact.
        /// </summary>
        public decimal Price { get; set; }
    }
}
