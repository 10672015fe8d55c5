/*
 * Never matches a type and always refuses CanAdd. It reports Exceeded whenever the lowercased full
 * name of any assembly loaded in the current app domain contains the marker text, which makes the
 * check case-insensitive.
 */
using System;
using System.Linq;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoKenticoEnvironment : LicenseRestriction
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
            return CanTargetKenticoAssembly();
        }

        private bool CanTargetKenticoAssembly()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Any(x => x.FullName.ToLower().Contains("cms.core"));
        }

        internal override string GetMessage()
        {
            return "License is not valid with current CMS.";
        }
    }
}
