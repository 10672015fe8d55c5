/*
 * Carries the added address and the updated basket; Success stays false until a caller sets it
 * true.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Domain
{
    public class AddAddressOutput 
    {
        public OrderAddress Address { get; set; }
        public PurchaseOrder Basket { get; set; }
        public bool Success { get; set; } = false;
    }
}
