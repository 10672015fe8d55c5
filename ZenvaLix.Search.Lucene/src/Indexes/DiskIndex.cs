/*
 * Exposes a disk-backed Lucene index of T for searching, through both the generic and non-generic
 * index interfaces. Each Find or FindRaw call clamps the requested culture, rebinds Location to
 * that culture, and takes the shared SearcherTaxonomyManager for that location from
 * LuceneClientRegistry. It then wraps that manager in a Search with a Deserializer built from
 * Definition and the culture-bound Location. An index that is not on disk surfaces as
 * IndexMissingError rather than a Lucene exception.
 */
using System.Linq;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Index;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Lucene.Serialization;

namespace ZenvaLix.Search.Lucene.Indexes
{
    public class DiskIndex<T> : ZenvaLix.Search.NonGeneric.IIndex, IIndex<T> where T : class
    {
        public DiskIndex(IndexLocation location, IIndexDefinition<T> definition)
        {
            Definition = definition;
            // Definition is assigned first, so it is already set when this instance is passed to
            // location.Index.
            Location = location.Index(this);
        }

        /// <summary>
        /// Explicit interface members return the typed Fetcher and Definition to callers holding
        /// only the non-generic interface.
        /// </summary>
        ZenvaLix.Search.NonGeneric.IFetcher ZenvaLix.Search.NonGeneric.IIndex.Fetcher => Fetcher;

        ZenvaLix.Search.NonGeneric.IIndexDefinition ZenvaLix.Search.NonGeneric.IIndex.Definition => Definition;

        public IIndexDefinition<T> Definition { get; set; }

        public ISearch<T> Find(System.Globalization.CultureInfo culture = null)
        {
            // Find overwrites the shared Location with the requested culture, so concurrent
            // searches on one instance can see each other's culture.
            Location = Location.Culture(CultureClamp.CultureWithDefault(culture));
            // GetManager must receive the culture-bound Location, because the registry caches one
            // manager per location value.
            var taxoDir = GetManager(Location);
            var deserializer = new Deserializer(Definition, Location);
            // The searcher manager comes from the shared registry, so this search reads the same
            // refreshed view as other callers for this location.
            return new Search<T>(Definition, deserializer, taxoDir, Log, Location.CultureInfo);
        }

        /// <summary>
        /// Lucene's IndexNotFoundException is only raised here when the lazily created manager
        /// opens the index for the first time at this location.
        /// </summary>
        private SearcherTaxonomyManager GetManager(IndexLocation location)
        {
            try
            {
                return LuceneClientRegistry.Get(location).SearcherTaxonomyManager;
            }
            catch (IndexNotFoundException)
            {
                // A missing index on disk is reported with the culture and path so it can be
                // rebuilt from scratch.
                throw new IndexMissingError(
                    $"Searching for {typeof(T).Name} in {location.CultureInfo.EnglishName}, I did not find the index files at '{location.FullPath}'. Please check the base path in zenvalix/Configuration/Search.config and index everything from scratch.");
            }
        }

        /// <summary>
        /// Only the result type changes for a projection; the Deserializer and Definition are still
        /// those of T.
        /// </summary>
        public ISearch<TProjection> Find<TProjection>(System.Globalization.CultureInfo culture = null) where TProjection : class
        {            
            Location = Location.Culture(CultureClamp.CultureWithDefault(culture));
            var taxoDir = GetManager(Location);            
            return new Search<TProjection>(Definition, new Deserializer(Definition, Location), taxoDir, Log, Location.CultureInfo);
        }

        /// <summary>
        /// The raw query overload hands the Lucene Query to Search in addition to the arguments a
        /// plain Find passes.
        /// </summary>
        public IRawSearch<T> FindRaw(object query, System.Globalization.CultureInfo culture = null)
        {            
            Location = Location.Culture(CultureClamp.CultureWithDefault(culture));
            SearcherTaxonomyManager taxoDir = GetManager(Location);

            // Raw queries must already be Lucene Query objects; any other object type is rejected
            // with NotSupportedException.
            return query is global::Lucene.Net.Search.Query lQuery ? 
                new Search<T>(Definition, new Deserializer(Definition, Location), taxoDir, lQuery, Log, Location.CultureInfo) : 
                throw new System.NotSupportedException("The Lucene ISearch provider built into Zenvalix only supports raw queries as a Lucene.Net.Search.Query.");
        }

        public IRawSearch<TProjection> FindRaw<TProjection>(object query, System.Globalization.CultureInfo culture = null) where TProjection : class
        {            
            Location = Location.Culture(CultureClamp.CultureWithDefault(culture));
            SearcherTaxonomyManager taxoDir = GetManager(Location);

            return query is global::Lucene.Net.Search.Query lQuery ? 
                new Search<TProjection>(Definition, new Deserializer(Definition, Location), taxoDir, lQuery, Log, Location.CultureInfo) :
                throw new System.NotSupportedException("The Lucene ISearch provider built into Zenvalix only supports raw queries as a Lucene.Net.Search.Query.");
        }

        /// <summary>
        /// Find and FindRaw read CultureClamp and Log, so these settable properties must be
        /// assigned before any search. A null CultureClamp there throws NullReferenceException.
        /// </summary>
        public IFetcher<T> Fetcher { get; set; }

        public ILocalizationContext LocalizationContext { get; set; }

        public ILoggingService Log { get; set; }

        public IndexLocation Location { get; set; }

        public ICultureClamp CultureClamp { get; set; }
    }
}
