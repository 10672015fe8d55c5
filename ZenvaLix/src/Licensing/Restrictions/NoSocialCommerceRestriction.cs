/*
 * Disallows product reviews. Restricts matches the ProductReview type and CanAdd always refuses.
 * Exceeded is true if any review exists at all, because no deleted or status filter is applied.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoSocialCommerceRestriction : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return type == typeof(ProductReview);
        }

        internal override bool CanAdd()
        {
            return false;
        }

        internal override bool Exceeded()
        {
            return ProductReview.All().Any();
        }

        internal override string GetMessage()
        {
            return "Social commerce not available with current license. Please ensure no product reviews are present in your store.";
        }
    }
}
