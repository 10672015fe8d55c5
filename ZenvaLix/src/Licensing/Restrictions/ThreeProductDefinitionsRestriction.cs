/*
 * Caps non-deleted product definitions at three. CanAdd allows creation while fewer than three
 * exist, Exceeded triggers only at four or more, and GetMessage recounts and reports, for example,
 * "ProductDefinition (4 of 3).".
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class ThreeProductDefinitionsRestriction : LicenseRestriction
    {
        int limit = 3;

        internal override bool Restricts(Type type)
        {
            return type == typeof(ProductDefinition);
        }

        internal override bool CanAdd()
        {
            return ProductDefinition.All().Count(x => !x.Deleted) < limit;
        }
        internal override bool Exceeded()
        {
            return ProductDefinition.All().Count(x => !x.Deleted) > limit;
        }

        internal override string GetMessage()
        {
            return GetMessage("ProductDefinition", limit, ProductDefinition.All().Count(x => !x.Deleted));
        }
    }
}
