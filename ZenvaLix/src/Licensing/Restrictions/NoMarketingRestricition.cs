/*
 * Disallows campaigns. Restricts matches the Campaign type and CanAdd always refuses. Exceeded is
 * true once any campaign is both enabled and not deleted, so disabled or deleted campaigns are
 * tolerated.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoMarketingRestricition : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return type == typeof(Campaign);
        }

        internal override bool CanAdd()
        {
            return false;
        }

        internal override bool Exceeded()
        {
            return Campaign.All().Any(x => !x.Deleted && x.Enabled);
        }

        internal override string GetMessage()
        {
            return "Marketing Foundation not available with current license. Please disable or remove campaigns under Marketing.";
        }
    }
}
