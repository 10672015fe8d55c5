/*
 * Request body for adding a discount to an order; Amount is optional.
 */
namespace ZenvaLix.SystemHttp.Models
{
    public class CreateOrderDiscountRequest
    {
        public string Campaign { get; set; }

        public string Promotion { get; set; }

        public string Details { get; set; }

        public decimal? Amount { get; set; }
    }
}
