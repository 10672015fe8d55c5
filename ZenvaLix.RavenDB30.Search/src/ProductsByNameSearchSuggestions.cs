/*
 * Proposes alternative spellings for a product-name search term by asking the product full-text
 * index for suggestions on its Name field, with a per-call session from the store provider.
 */
using System.Collections.Generic;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using ZenvaLix.Documents;
using ZenvaLix.Search;
using ZenvaLix.Search.RavenDB;

namespace ZenvaLix.RavenDB30.Search
{
    public class ProductsByNameSearchSuggestions : ISuggestOtherSearchTerms
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public ProductsByNameSearchSuggestions(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        /// <summary>
        /// Returns at most five spelling suggestions by Levenshtein distance with accuracy 0.4,
        /// ignoring how often terms occur.
        /// </summary>
        public IEnumerable<string> GetSuggestions(string term)
        {
            // The session serves only this one suggestion request and is disposed on return.
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // Suggest runs the request straight away and returns an array, so nothing lazy
                // outlives the session; the low accuracy threshold lets fairly distant spellings
                // through.
                return session.Query<Product>("ProductsFullTextByNameSearch")
                              .Suggest(new SuggestionQuery { Field = "Name", Term = term, Accuracy = 0.4f, MaxSuggestions = 5, Distance = StringDistanceTypes.Levenshtein,Popularity =  false}).Suggestions;
            }

        }
    }
}
