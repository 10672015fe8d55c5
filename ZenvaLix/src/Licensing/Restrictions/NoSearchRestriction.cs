/*
 * Disallows faceted search. Restricts matches the Facet type and CanAdd always refuses. Exceeded
 * looks at a different entity: it is true when any product definition field has its Facet flag
 * set, which matches the message's instruction to clear that checkmark.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class NoSearchRestriction : LicenseRestriction
    {
        internal override bool Restricts(Type type)
        {
            return type == typeof(Facet);
        }

        internal override bool CanAdd()
        {
            return false;
        }

        internal override bool Exceeded()
        {
            return ProductDefinitionField.All().Any(x => x.Facet);
        }

        internal override string GetMessage()
        {
            return "Search engine not available with current license. Please remove 'Use in faceted search' checkmark from all product fields.";
        }
    }
}
