/*
 * Umbraco enterprise license blocking Sitecore, Sitefinity and Kentico environments. ProLicense,
 * and through it FreeLicense, extend this same list.
 */
using System.Collections.Generic;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
    /// <summary>
    /// Enterprise license supports Umbraco.
    /// </summary>
	class EnterpriseUmbracoLicense : License
    {
        internal override IList<LicenseRestriction> GetRestricitions()
        {
            return new List<LicenseRestriction>
				{
					new NoSitecoreEnvironement(),
					new NoSitefinityEnvironment(),
					new NoKenticoEnvironment()
				};
        }
    }
}
