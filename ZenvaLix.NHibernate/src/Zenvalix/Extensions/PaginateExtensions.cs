using System.Linq;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Extensions
{
    public static class PaginateExtensions
    {
        /// <summary>
        /// Counts every match and reads the page of at most limit items that starts at startAt.
        /// </summary>
        public static PaginateResult<T> Paginate<T>(this IQueryable<T> query, int startAt, int limit)
        {
            return new PaginateResult<T>
            {
                TotalCount = query.Count(),
                Items = query.Skip(startAt).Take(limit).ToArray()
            };
        }
    }
}
