/*
 * Two license tiers. The Sitecore enterprise license blocks Umbraco, Sitefinity and Kentico
 * environments, while the developer license imposes no restriction.
 */
using System.Collections.Generic;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
    /// <summary>
    /// Enterprise license supports Sitecore.
    /// </summary>
	class EnterpriseSitecoreLicense : License
	{
		internal override IList<LicenseRestriction> GetRestricitions()
		{
			return new List<LicenseRestriction>
				{
					new NoUmbracoEnvironment(),
					new NoSitefinityEnvironment(),
					new NoKenticoEnvironment()
				};
		}
	}

	class DeveloperLicense : License
	{
		internal override IList<LicenseRestriction> GetRestricitions()
		{
			// With an empty list, License.CanAdd returns true and Exceeded returns false.
			return new List<LicenseRestriction>();
		}
    }
}
