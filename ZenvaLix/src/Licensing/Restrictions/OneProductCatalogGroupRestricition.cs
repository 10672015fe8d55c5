/*
 * Caps non-deleted product catalog groups at one. CanAdd compares the live count using "<" and
 * Exceeded using ">", so reaching the limit only blocks creation. GetMessage counts again and
 * formats the result through the base helper.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class OneProductCatalogGroupRestricition : LicenseRestriction
    {
        int limit = 1;

        internal override bool Restricts(Type type)
        {
            return type == typeof(ProductCatalogGroup);
        }

        internal override bool CanAdd()
        {
            return ProductCatalogGroup.All().Count(x => !x.Deleted) < limit;
        }
        internal override bool Exceeded()
        {
            return ProductCatalogGroup.All().Count(x => !x.Deleted) > limit;
        }

        internal override string GetMessage()
        {
            return GetMessage("ProductCatalogGroup", limit, ProductCatalogGroup.All().Count(x => !x.Deleted));
        }
    }
}
