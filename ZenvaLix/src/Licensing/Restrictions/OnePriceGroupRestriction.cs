/*
 * Caps non-deleted price groups at one. With zero groups CanAdd is true. With one group CanAdd is
 * false but Exceeded stays false. With two, Exceeded is true and the message reads "PriceGroup (2
 * of 1).".
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Licensing.Restrictions
{
    internal class OnePriceGroupRestriction : LicenseRestriction
    {
        int limit = 1;

        internal override bool Restricts(Type type)
        {
            return type == typeof(PriceGroup);
        }

        internal override bool CanAdd()
        {
            return PriceGroup.All().Count(x => !x.Deleted) < limit;
        }
        internal override bool Exceeded()
        {
            return PriceGroup.All().Count(x => !x.Deleted) > limit;
        }

        internal override string GetMessage()
        {
            return GetMessage("PriceGroup", limit, PriceGroup.All().Count(x => !x.Deleted));
        }
    }
}
