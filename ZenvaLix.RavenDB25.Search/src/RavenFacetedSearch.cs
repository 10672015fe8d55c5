/*
 * Builds faceted queries against the facet index for the current culture. It first makes sure the
 * per-language setup has run, then wraps a RavenDB query in a FacetedQueryable together with the
 * facet provider.
 */
using Raven.Client;
using Raven.Client.Linq;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search;

namespace ZenvaLix.RavenDB25.Search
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
			// The setup runs at most once per process, so after the first call this is only a
			// cheap flag check.
			_ensureTheExistenceOfRavenIndexes.EnsureExistenceOfIndexes();
			
			// For example, the culture code "en-US" produces the index name
			// "Products/ByFacetsRecurse/en-US".
			var indexName = string.Format(Constants.ByFacetsRecurseIndexName, _localizationContext.CurrentCultureCode);

			IRavenQueryable<T> ravenQueryable;
			using (var session = _ravenSessionProvider.GetStore().OpenSession())
				ravenQueryable = session.Query<T>(indexName);

			return new FacetedQueryable<T>(this, _facetProvider, ravenQueryable);
		}
	}
}
