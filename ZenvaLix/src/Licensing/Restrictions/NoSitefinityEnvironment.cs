/*
 * Environment rule that never restricts a type and always refuses CanAdd. Exceeded is true when
 * the lowercased full name of any loaded assembly contains the marker text.
 */
using System;
using System.Linq;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoSitefinityEnvironment : LicenseRestriction
    {
        internal override bool CanAdd()
        {
            return false;
        }

        internal override bool Exceeded()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Any(x => x.FullName.ToLower().Contains("telerik.sitefinity"));
        }

        internal override string GetMessage()
        {
            return "License is not valid with current CMS.";
        }

        internal override bool Restricts(Type type)
        {
            return false;
        }
    }
}
