using System.Linq;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using ZenvaLix.Documents;
using ZenvaLix.Search;
using ZenvaLix.Search.RavenDB;

namespace ZenvaLix.RavenDB25.Search
{
    public class GetFullTextIndex : IGetFullTextSearchIndex
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public GetFullTextIndex(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public IQueryable<SearchRecord> GetFullTextSearchIndex()
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // The queryable is returned after its session is disposed, so enumerating it later
                // runs against a closed session.
                return session.Advanced.LuceneQuery<SearchRecord>("SearchRecordsFullTextSearchByName").AsQueryable();
            }
        }
    }
}
