/*
 * Defines a chainable query over T: ordering, paging and price-group calls return an IRawSearch,
 * so calls chain. Count, ToList, ToFacets, ToSuggestions and the First or Single variants end the
 * chain with a result.
 */
using System;
using System.Linq.Expressions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search
{
    public interface IRawSearch<T>
    {
        int Count();

        IRawSearch<T> OrderBy<TKey>(Expression<Func<T, TKey>> selector);
        IRawSearch<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> selector);

        /// <summary>
        /// Skip and Take take uint, so negative paging cannot be expressed.
        /// </summary>
        IRawSearch<T> Skip(uint skip);
        IRawSearch<T> Take(uint take);
        IRawSearch<T> PriceGroup(string priceGroup);
        ResultSet<T> ToList();
        FacetResultSet<T> ToFacets(bool includeResults = true);
        T First();
        T FirstOrDefault();
        T Single();
        T SingleOrDefault();
        IRawSearch<T> Where(FacetDictionary facets);
        
        SuggestionResultSet<T> ToSuggestions(string field, string value, bool fuzzySuggestions = false);
    }
}
