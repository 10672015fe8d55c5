/*
 * Forbids quantity tiers on product prices, treating any price whose MinimumQuantity is above 1 as
 * a tier. CanAdd is exactly the negation of Exceeded, so once one tiered price exists, CanAdd
 * refuses every further ProductPrice.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class TierPricingRestriction : LicenseRestriction
    {
        int limit = 1;

        internal override bool Restricts(Type type)
        {
            return type == typeof(ProductPrice);
        }

        internal override bool CanAdd()
        {
            return !ProductPrice.All().Any(x => x.MinimumQuantity > limit);
        }
        internal override bool Exceeded()
        {
            return ProductPrice.All().Any(x => x.MinimumQuantity > limit);
        }

        internal override string GetMessage()
        {
            return "Tier pricing not available with current license. Please ensure that, beside the default one, no tiers are defined for any products.";
        }
    }
}
