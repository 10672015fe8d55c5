/*
 * Result of the add-to-basket pipeline, holding the affected order line.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.AddToBasket
{
    public class AddToBasketResponse
    {
        public OrderLine OrderLine { get; set; }
    }
}
