/*
 * Declares a name search that returns SearchRecord documents.
 */
using System.Collections.Generic;

namespace ZenvaLix.Search
{
    public interface IFullTextSearchByName
    {
        IEnumerable<Documents.SearchRecord> SearchByName(string name);
    }
}
