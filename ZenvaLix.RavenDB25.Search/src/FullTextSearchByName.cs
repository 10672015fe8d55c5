/*
 * Opens a session, runs a Lucene WhereEquals query on the Name field of a named full-text index
 * for SearchRecord documents, and returns the matches.
 */
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using Raven.Client;
using ZenvaLix.Documents;
using ZenvaLix.Search;

namespace ZenvaLix.RavenDB25.Search
{
    public class FullTextSearchByName : IFullTextSearchByName
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public FullTextSearchByName(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public IEnumerable<SearchRecord> SearchByName(string name)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // ToList runs the query while the session is still open. The using block disposes
                // the session once the list has been built.
                return session.Advanced.LuceneQuery<SearchRecord>("SearchRecordsFullTextSearchByName")
                    .WhereEquals("Name", name).ToList();
            }
        }
    }
}
