/*
 * Supplies the three environment restrictions this license type enforces, each of which checks the
 * assemblies loaded in the app domain. A new list is built on every call.
 */
using System.Collections.Generic;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
    internal class EnterpriseKenticoLicense : License
    {
        internal override IList<LicenseRestriction> GetRestricitions()
        {
            return new List<LicenseRestriction>()
            {
                new NoSitecoreEnvironement(),
                new NoSitefinityEnvironment(),
                new NoUmbracoEnvironment()
            };
        }
    }
}
