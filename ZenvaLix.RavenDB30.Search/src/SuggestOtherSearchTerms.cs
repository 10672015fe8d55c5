/*
 * Suggests other product names for a search term using RavenDB's suggestion feature on the "Name"
 * field of the "ProductsFullTextByNameSearch" index. Each call opens its own session from the
 * store provider and disposes it when the suggestions have been returned.
 */
using System.Collections.Generic;
using ZenvaLix.Search;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Documents;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace ZenvaLix.RavenDB30.Search
{
    public class SuggestOtherSearchTerms : ISuggestOtherSearchTerms
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public SuggestOtherSearchTerms(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public IEnumerable<string> GetSuggestions(string term)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // Suggest runs the query at once and returns its Suggestions, so they are already
                // fetched before the using block disposes the session. Levenshtein distance with
                // Accuracy 0.4 allows fairly loose matches, at most 5 are returned, and Popularity
                // is off.
                return session.Query<Product>("ProductsFullTextByNameSearch")
                              .Suggest(new SuggestionQuery
                              {
                                  Field = "Name",
                                  Term = term,
                                  Accuracy = 0.4f,
                                  MaxSuggestions = 5,
                                  Distance = StringDistanceTypes.Levenshtein,
                                  Popularity = false
                              }).Suggestions;
            }
        }
    }
}
