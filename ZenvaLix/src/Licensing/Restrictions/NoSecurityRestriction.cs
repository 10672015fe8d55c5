/*
 * Makes type-based checks on SecurityFoundation fail and always refuses CanAdd. Exceeded is always
 * false, so existing data never trips this rule.
 */
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoSecurityRestriction : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return type == typeof(SecurityFoundation);
        }
        internal override bool CanAdd()
        {
            return false;
        }
        internal override bool Exceeded()
        {
            return false;
        }
        internal override string GetMessage()
        {
            return "Security Foundation not available with current license.";
        }
    }

    /// <summary>
    /// Empty marker type whose only shown role is as the type the rule above matches.
    /// </summary>
    public class SecurityFoundation { }
}
