/*
 * Searches product documents by name through the product full-text index, with a per-call session
 * from the injected store provider, and returns a materialised list.
 */
using System.Collections.Generic;
using System.Linq;
using Raven.Client.Linq;
using ZenvaLix.Documents;
using ZenvaLix.Search;
using ZenvaLix.Search.RavenDB;

namespace ZenvaLix.RavenDB30.Search
{
    public class FullTextSearchProductsByName : IFullTextSearchProductsByName
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public FullTextSearchProductsByName(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        /// <summary>
        /// Same as the search-record search, but over products and their own full-text index.
        /// </summary>
        public IEnumerable<Product> SearchByName(string name)
        {
            // The session's lifetime ends with this method, so callers receive plain objects
            // rather than a live query.
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // The suggestions class queries the same index name, so renaming the index means
                // changing both classes.
                return session.Advanced.LuceneQuery<Product>("ProductsFullTextByNameSearch")
                                  .WhereEquals("Name", name)
                                  .ToList();
            }
        }
    }
}
