/*
 * Response holding the Guid of a created order discount.
 */
namespace ZenvaLix.SystemHttp.Models
{
    public class CreateOrderDiscountResponse
    {
        public System.Guid Guid { get; set; }
    }
}
