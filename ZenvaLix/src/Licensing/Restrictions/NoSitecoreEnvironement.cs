/*
 * Reports Exceeded when any assembly loaded in the current app domain has a lowercased full name
 * containing the marker text. Restricts never matches a type and CanAdd always refuses, so only
 * this environment check has effect.
 */
using System;
using System.Linq;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoSitecoreEnvironement : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return false;
        }

        internal override bool CanAdd()
        {
            return false;
        }

        internal override bool Exceeded()
        {
            return CanTargetSitecoreAssembly();
        }

        private bool CanTargetSitecoreAssembly()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Any(x => x.FullName.ToLower().Contains("sitecore.kernel"));
        }

        internal override string GetMessage()
        {
            return "License is not valid with current CMS.";
        }
    }
}
