namespace ZenvaLix.Documents
{
    /// <summary>
    /// Money
    /// </summary>
    public class Money
    {
        /// <summary>
        /// Currency
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Price
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="currency"></param>
        /// <param name="price"></param>
        public Money(string currency, decimal price)
        {
            // The amount and currency are stored as given, without checks.
            Price = price;
            Currency = currency;
        }
    }
}
