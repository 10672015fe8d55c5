/*
 * Caps product relation types at one, counting every row because no deleted filter is applied. One
 * existing type blocks CanAdd, and two make Exceeded true and GetMessage produce
 * "ProductRelationType (2 of 1).".
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class OneProductRelationTypeRestriction : LicenseRestriction
    {
        int limit = 1;

        internal override bool Restricts(Type type)
        {
            return type == typeof(ProductRelationType);
        }

        internal override bool CanAdd()
        {
            return ProductRelationType.All().Count() < limit;
        }
        internal override bool Exceeded()
        {
            return ProductRelationType.All().Count() > limit;
        }

        internal override string GetMessage()
        {
            return GetMessage("ProductRelationType", limit, ProductRelationType.All().Count());
        }
    }
}
