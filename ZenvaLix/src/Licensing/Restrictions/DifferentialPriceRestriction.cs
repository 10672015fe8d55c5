/*
 * Limits each currency to one live price group. Restricts(object) flags any price group that has a
 * currency, and CanAdd(object) then checks the store for a conflict. Exceeded scans the
 * non-deleted price groups for a currency that more than one of them shares. The type-based checks
 * stay neutral: Restricts(Type) is false and CanAdd() is true.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class DifferentialPriceRestriction : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return false;
        }

        internal override bool Restricts(object obj)
        {
            return IsPriceGroupWithCurrency(obj);
        }

        internal override bool CanAdd()
        {
            return true;
        }

        internal override bool CanAdd(object obj)
        {
            if (!IsPriceGroupWithCurrency(obj))
            {
                return false;
            }

            PriceGroup priceGroup = obj as PriceGroup;
            // The group's own id is excluded so it is not counted against itself. For example,
            // with live groups A and B both in EUR, checking B finds A and returns false.
            return  !PriceGroup.All().Any(x => !x.Deleted && x.Currency == priceGroup.Currency && x.PriceGroupId != priceGroup.PriceGroupId);
        }

        /// <summary>
        /// Returns true if provided object is a price group with a currency key.
        /// </summary>
        private bool IsPriceGroupWithCurrency(object obj)
        {
            PriceGroup priceGroup = obj as PriceGroup;
            if (priceGroup == null)
            {
                return false;
            }

            if (priceGroup.Currency == null)
            {
                return false;
            }

            return true;
        }

        internal override bool Exceeded()
        {
            return PriceGroup.All().Where(x => !x.Deleted).ToList().GroupBy(x => x.Currency)
                                   .Any(x => x.Count() > 1);
        }

        internal override string GetMessage()
        {
            return "Differential pricing not available with current license. Please ensure that the same currency is not used with multiple price groups.";
        }
    }
}
