namespace Plugin.SailPlay.App.Models
{
    using System;

    /// <summary>
    /// Продукт меню iiko, предложенный гостю
    /// </summary>
    public class Product
    {
        /// <summary>
        /// Id is nullable, so check it before looking the product up in iiko.
        /// </summary>
        public Guid? Id { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }
    }
}
