/*
 * Declares access to the full-text index as a queryable of SearchRecord.
 */
using System.Linq;
using ZenvaLix.Documents;

namespace ZenvaLix.Search
{
    public interface IGetFullTextSearchIndex
    {
        IQueryable<SearchRecord> GetFullTextSearchIndex();
    }
}
