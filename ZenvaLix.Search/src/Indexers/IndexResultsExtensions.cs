/*
 * Throws IndexingFailedException carrying the whole result sequence when any result has Error
 * status; otherwise returns and does nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Search.Indexers
{
    public static class IndexResultsExtensions
    {
        public static void AssertAllOK(this IEnumerable<IndexResult> results)
        {
            if (results.Any(r => r.StatusCode == StatusCode.Error))
            {
                throw new IndexingFailedException(results);
            }
        }
    }
}
