/*
 * Asks RavenDB for alternative spellings of a search term, based on the Name field of the product
 * full-text index.
 */
using System.Collections.Generic;
using Raven.Abstractions.Data;
using Raven.Client;
using ZenvaLix.Documents;
using ZenvaLix.Search;

namespace ZenvaLix.RavenDB25.Search
{
    public class ProductsByNameSearchSuggestions : ISuggestOtherSearchTerms
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public ProductsByNameSearchSuggestions(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public IEnumerable<string> GetSuggestions(string term)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // Returns at most five terms whose Levenshtein similarity to the given term is at
                // least 0.4. With Popularity false, the suggestions are not ranked by how often a
                // term occurs.
                return session.Query<Product>("ProductsFullTextByNameSearch").Suggest(new SuggestionQuery()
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
