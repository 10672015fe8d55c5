/*
 * Fetches the Product documents whose Name matches the given text, using a Lucene WhereEquals
 * query on a named full-text index.
 */
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using Raven.Client;
using ZenvaLix.Documents;
using ZenvaLix.Search;

namespace ZenvaLix.RavenDB25.Search
{
    public class FullTextSearchProductsByName : IFullTextSearchProductsByName
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public FullTextSearchProductsByName(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public IEnumerable<Product> SearchByName(string name)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // The results are materialised with ToList before the session is disposed, so
                // callers get a finished list and not a deferred query.
                return session.Advanced.LuceneQuery<Product>("ProductsFullTextByNameSearch")
                    .WhereEquals("Name", name).ToList();
            }
        }
    }
}
