/*
 * Opens faceted queries against the RavenDB index for the current culture. Query first has the
 * index-ensuring service make sure the indexes exist. It then formats the index name from a shared
 * pattern and the current culture code and opens a session on the store. The resulting Raven
 * queryable is wrapped in a FacetedQueryable together with this search and the facet provider.
 */
using System.Globalization;
using Raven.Abstractions.Data;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Search.RavenDB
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
            // Runs on every Query call, before the session is opened against the index.
            _ensureTheExistenceOfRavenIndexes.EnsureExistenceOfIndexes();

            // The invariant culture keeps the pattern's formatting independent of the thread's
            // culture; only the culture code argument varies between calls.
            var indexName = string.Format(CultureInfo.InvariantCulture, Constants.ByFacetsRecurseIndexName, _localizationContext.CurrentCultureCode);

            // The session stays open with the queryable; the queryable is only built here and
            // handed on unexecuted.
            IRavenQueryable<T> ravenQueryable = _ravenSessionProvider.GetStore().OpenSession().Query<T>(indexName);

            return new FacetedQueryable<T>(this, _facetProvider, ravenQueryable);
        }
    }

    public interface IRavenDbStoreProvider
    {
        Raven.Client.IDocumentStore GetStore();
    }
}
