/*
 * Exposes per-field index options, facet options and types keyed by name, plus suggestion fields,
 * the id and prices field names, and GetId for an item.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
    public interface IIndexDefinition<T> : NonGeneric.IIndexDefinition
    {
        Dictionary<string, IndexOptions> Fields { get; }
        Dictionary<string, FacetOptions> Facets { get; }
        Dictionary<string, Type> FieldTypes { get; }
        List<string> SuggestionFields { get; }
        string GetId(T x);
        string IdFieldName { get; set; }
        string PricesFieldName { get; set; }
    }
}
