/*
 * Base contract for one license rule. It says whether a type or object falls under the rule,
 * whether another may be created, whether current data already breaks it, and why.
 */
using System;

namespace ZenvaLix.Licensing.Restrictions
{
    internal abstract class LicenseRestriction
    {
        internal abstract bool Restricts(Type type);
        internal virtual bool Restricts(object obj)
        {
            return false; // restrictions implementing this method will return true when presented with matching objects
        }

        internal abstract bool CanAdd();
        internal virtual bool CanAdd(object obj)
        {
            throw new NotSupportedException();
        }
        internal abstract bool Exceeded();
        internal abstract string GetMessage();

        protected virtual string GetMessage(string type, int limit, int count)
        {
            // The arguments are reordered: type "PriceGroup", limit 1 and count 2 give "PriceGroup
            // (2 of 1).".
            return string.Format("{2} ({1} of {0}).", limit, count, type);
        }
    }
}
