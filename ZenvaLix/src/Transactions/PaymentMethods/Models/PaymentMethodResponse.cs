namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// A payment method as the v2 API shows it.
    /// </summary>
    public class PaymentMethodResponse : EntityMetaBase
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public decimal FeePercent { get; set; }

        public bool Enabled { get; set; }

        public string ImageMediaId { get; set; }

        public string PaymentMethodServiceName { get; set; }

        public string Pipeline { get; set; }
    }
}
