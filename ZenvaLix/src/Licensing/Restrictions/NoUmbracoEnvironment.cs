/*
 * Environment rule that matches no type and always refuses CanAdd. Exceeded lowercases each loaded
 * assembly's full name and reports true as soon as one contains the marker text.
 */
using System;
using System.Linq;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoUmbracoEnvironment : LicenseRestriction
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
            return CanTargetUmbracoAssembly();
        }

        private bool CanTargetUmbracoAssembly()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Any(x => x.FullName.ToLower().Contains("umbraco.core"));
        }

        internal override string GetMessage()
        {
            return "License is not valid with current CMS.";
        }
    }
}
