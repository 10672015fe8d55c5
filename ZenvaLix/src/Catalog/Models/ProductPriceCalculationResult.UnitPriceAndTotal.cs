/*
 * Output of a price calculation: a Money unit price and a Money total.
 */
namespace ZenvaLix.Catalog.Models
{
    public partial class ProductPriceCalculationResult
    {
        public Money UnitPrice { get; set; }
        public Money Total { get; set; }
    }
}
