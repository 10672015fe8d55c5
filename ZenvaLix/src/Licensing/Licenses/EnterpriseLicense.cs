/*
 * Defines a license tier whose restriction list holds just one restriction, built afresh on each
 * call.
 */
using System.Collections.Generic;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
    internal class EnterpriseLicense : License
    {
        internal override IList<LicenseRestriction> GetRestricitions()
        {
            return new List<LicenseRestriction>() { new NoSitecoreEnvironement() };
        }
    }
}
