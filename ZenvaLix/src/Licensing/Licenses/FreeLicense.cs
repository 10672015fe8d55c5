using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
    /// <summary>
    /// Free license with the restrictions of the Pro license and further restrictions on top.
    /// </summary>
    class FreeLicense : ProLicense
    {
        /// <summary>
        /// Adds its own restrictions to the full Pro list. TierPricingRestriction is in both lists,
        /// so it appears twice here and Exceeded or GetMessage can see it twice.
        /// </summary>
        internal override IList<LicenseRestriction> GetRestricitions()
        {
            return base.GetRestricitions().Concat(new List<LicenseRestriction>{
		            new OneCatalogRestricition(),
		            new OnePriceGroupRestriction(),
                    new NoMarketingRestricition(),
		            new OneLangugageRestriction(),
                    new NoSocialCommerceRestriction(),
                    new NoSearchRestriction(),
                    new TierPricingRestriction()
	            }).ToList();
        }
    }
}
