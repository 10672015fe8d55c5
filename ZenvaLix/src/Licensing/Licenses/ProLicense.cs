using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses 
{
	/// <summary>
	/// This is the base class for Pro licenses. This license will allow you to run zenvaLix with Umbraco.
	/// </summary>
	class ProLicense : EnterpriseUmbracoLicense
	{
		/// <summary>
		/// Adds to the Umbraco enterprise list, so Pro keeps the host limits and gains limits on
		/// features.
		/// </summary>
		internal override IList<LicenseRestriction> GetRestricitions()
		{
			return base.GetRestricitions().Concat(new List<LicenseRestriction>{
				new OneProductCatalogGroupRestricition() ,
				new DifferentialPriceRestriction(),
				new NoSecurityRestriction(),
				new TierPricingRestriction()
			}).ToList();
		}
	}
}
