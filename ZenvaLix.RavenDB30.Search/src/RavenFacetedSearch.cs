/*
 * Starts a faceted product search. It first asks for the RavenDB indexes to be ensured, then
 * builds a query on the faceted index for the current culture. That query is wrapped, together
 * with the facet provider and this search, in a FacetedQueryable that the caller refines and runs.
 */
using Raven.Client.Linq;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search;

namespace ZenvaLix.RavenDB30.Search
{
    public class RavenFacetedSearch : IFacetedSearch
    {
        private readonly ILocalizationContext _localizationContext;
        private readonly IRavenDbStoreProvider _ravenSessionProvider;
        private readonly IFacetProvider _facetProvider;
		private readonly IEnsureTheExistenceOfRavenIndexes _ensureTheExistenceOfRavenIndexes;

		public RavenFacetedSearch(ILocalizationContext localizationContext, IRavenDbStoreProvider ravenSessionProvider, IFacetProvider facetProvider, IEnsureTheExistenceOfRavenIndexes ensureTheExistenceOfRavenIndexes)
        {
            _localizationContext = localizationContext;
            _ravenSessionProvider = ravenSessionProvider;
            _facetProvider = facetProvider;
	        _ensureTheExistenceOfRavenIndexes = ensureTheExistenceOfRavenIndexes;
        }

        public IFacetedQueryable<T> Query<T>()
        {
			_ensureTheExistenceOfRavenIndexes.EnsureExistenceOfIndexes();

			// With culture code "en-US" this selects the index "Products/ByFacetsRecurse/en-US".
			var currentIndex = string.Format(Constants.ByFacetsRecurseIndexName, _localizationContext.CurrentCultureCode);

            IRavenQueryable<T> queryable;

            using (var session = _ravenSessionProvider.GetStore().OpenSession())
            {
                queryable = session.Query<T>(currentIndex);
            }

            return new FacetedQueryable<T>(this, _facetProvider, queryable);
        }
    }
}
