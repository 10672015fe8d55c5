/*
 * Blocks multilingual admin tabs rather than a type. Restricts(object) is true only for an
 * AdminTab whose MultiLingual flag is set, and CanAdd(object) returns the inverse. Exceeded is
 * always false and GetMessage returns an empty string, so this rule never reports existing data.
 */
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class OneLangugageRestriction : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return false; // overloaded method should be used instead.
        }

        internal override bool Restricts(object obj)
        {
            return IsMultilingualTab(obj);
        }

        private bool IsMultilingualTab(object obj)
        {
            AdminTab adminTab = obj as AdminTab;
            return adminTab != null && adminTab.MultiLingual;
        }

        internal override bool CanAdd()
        {
            return true;
        }

        internal override bool CanAdd(object obj)
        {
            // Non-tab objects and single-language tabs pass.
            if (!Restricts(obj))
            {
                return true;
            }
            
            return false;
        }

        internal override bool Exceeded()
        {
            return false;
        }

        internal override string GetMessage()
        {
            return string.Empty;
        }
    }
}
