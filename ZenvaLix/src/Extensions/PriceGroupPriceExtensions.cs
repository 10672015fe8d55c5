/*
 * Turns a price-group price into a Money value, taking the amount from the price and the currency
 * from its price group.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Extensions
{
    public static class PriceGroupPriceExtensions
    {
        public static Money ToMoney(this PriceGroupPrice priceGroupPrice)
        {
            // A missing price-group price yields null rather than an exception, but an entry whose
            // Price is null fails the guard below.
            if(priceGroupPrice == null)
            {
                return null;
            }
            
            ZenvaLix.Infrastructure.Guard.Against.Null(priceGroupPrice.Price,"priceGroupPrice.Price cannot be null.");
            
            return new Money(priceGroupPrice.Price.Value, priceGroupPrice.PriceGroup.Currency);
        }
    }

}
