/*
 * Runs a name search over search records through a named RavenDB index and returns the matches as
 * an in-memory list, opening a fresh session from the injected store provider on each call.
 */
using System.Collections.Generic;
using System.Linq;
using Raven.Client.Linq;
using ZenvaLix.Documents;
using ZenvaLix.Search;
using ZenvaLix.Search.RavenDB;

namespace ZenvaLix.RavenDB30.Search
{
    public class FullTextSearchByName : IFullTextSearchByName
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public FullTextSearchByName(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        /// <summary>
        /// Full-text match on Name against the named index; the results are materialised before the
        /// session closes.
        /// </summary>
        public IEnumerable<SearchRecord> SearchByName(string name)
        {
            // Each call opens and disposes its own session, so the class keeps no session state
            // between searches.
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // ToList runs the query while the session is still open; a lazy result would be
                // enumerated after disposal.
                return session.Advanced.LuceneQuery<SearchRecord>("SearchRecordsFullTextSearchByName")
                                  .WhereEquals("Name", name)
                                  .ToList();
            }
        }
    }
}
