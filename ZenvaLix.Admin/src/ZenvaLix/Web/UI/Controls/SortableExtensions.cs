/*
 * Copies sort orders from a submitted list onto matching entities by Id, and returns them in the
 * submitted order.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Controls
{
    public static class SortableExtensions
    {
        public static IList<T> UpdateSortOrder<T>(this IList<T> targets, IList<ISortable> newSortOrder) where T : ISortable
        {
            var dict = new Dictionary<int, T>();
            foreach (var target in targets)
            {
                // If Ids repeat, the last target with that Id wins.
                dict[target.Id] = target;
            }

            IList<T> result = new List<T>();
            foreach (var source in newSortOrder)
            {
                // An Id missing from targets throws KeyNotFoundException; targets not named in
                // newSortOrder are left out of the result.
                var target = dict[source.Id];
                target.SortOrder = source.SortOrder;
                result.Add(target);
            }

            return result;
        }
    }
}
