/*
 * Loads full Category entities whose Guid is in a given list, using a single HQL query.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class CategoriesByGuidsQuery : ICannedQuery<Category>
    {
        /// <summary>
        /// Must not be null; Execute checks only Count.
        /// </summary>
        private readonly IList<Guid> _categoryGuids;

        public CategoriesByGuidsQuery(IList<Guid> categoryGuids)
        {
            _categoryGuids = categoryGuids;
        }

        public IEnumerable<Category> Execute(ISession session)
        {
            // An empty guid list would give an invalid "in ()", so it yields no categories.
            if (_categoryGuids.Count == 0)
                return Enumerable.Empty<Category>();

            // Guids that match no category are simply missing from the result, and a guid listed
            // twice still matches its category row only once.
            return session.CreateQuery(
				@"
					select category from Category category 
					where category.Guid in (:guids)
				").SetParameterList("guids", _categoryGuids).Future<Category>().ToList();
        }
    }
}
