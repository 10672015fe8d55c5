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
            var session = _ravenDbStoreProvider.GetStore().OpenSession();
            {
                // The session is left open so that the returned queryable can be enumerated
                // by the caller after this method returns.
                return session.Advanced.LuceneQuery<SearchRecord>("SearchRecordsFullTextSearchByName").AsQueryable();
            }
        }
    }
}
