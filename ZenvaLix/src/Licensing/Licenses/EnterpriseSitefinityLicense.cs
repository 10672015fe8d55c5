/*
 * Sitefinity enterprise license whose restriction list blocks Sitecore, Kentico and Umbraco
 * environments and is rebuilt fresh on every call.
 */
using System.Collections.Generic;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
	/// <summary>
	/// Enterprise license supports Sitefinity.
	/// </summary>
	class EnterpriseSitefinityLicense : License
    {
		internal override IList<LicenseRestriction> GetRestricitions()
		{
			return new List<LicenseRestriction>
				{
					new NoSitecoreEnvironement(),
					new NoKenticoEnvironment(),
					new NoUmbracoEnvironment()
				};
		}
	}
}
