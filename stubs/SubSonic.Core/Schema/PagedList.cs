// Stand-in for SubSonic 3's SubSonic.Schema.PagedList<T>: one page of a query's rows, with the page's place
// in the whole.
using System.Collections.Generic;
using System.Linq;

namespace SubSonic.Schema
{
    public class PagedList<T> : List<T>
    {
        public PagedList(IQueryable<T> source, int pageIndex, int pageSize)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalCount = source.Count();
            AddRange(source.Skip(pageIndex * pageSize).Take(pageSize).ToList());
        }

        public int PageIndex { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
    }
}
