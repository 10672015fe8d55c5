/*
 * Picks which culture's on-disk Lucene index to read and opens searches over it. Every Find and
 * FindRaw overload first chooses an index location through GetIndexLocationForReading. It then
 * gets a SearcherTaxonomyManager for that culture from SearchManagerRegistry. It wraps that
 * manager and a LuceneIndexReader built from Definition into a LuceneSearch. Projection overloads
 * still read documents as T, but they register and type the search under the projection type.
 * Missing index files surface as LuceneIndexMissingError.
 */
using System;
using System.Globalization;
using System.Linq;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Index;
using Lucene.Net.Search;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Lucene.Indexes;
using ZenvaLix.Extensions;

namespace ZenvaLix.Search.Lucene.Indexes
{
	/// <summary>
	/// GetManager raises this through the message-only constructor, so the Lucene
	/// IndexNotFoundException is not attached as the inner exception there.
	/// </summary>
	internal class LuceneIndexMissingError : Exception
	{
		public LuceneIndexMissingError(string message, IndexNotFoundException innerException)
			: base(message, innerException)
		{
		}

		public LuceneIndexMissingError(string message) : base(message)
		{
		}
	}

	public class LuceneDiskIndex<T> : IIndex<T>, IIndexAutomatically
	{
		[Mandatory]
		public IIndexDefinition<T> Definition { get; set; }

		[Mandatory]
		public IFetcher<T> Fetcher { get; set; }

		[Mandatory]
		public ILocalizationContext LocalizationContext { get; set; }

		[Mandatory]
		public ILoggingService Log { get; set; }

		[Mandatory]
		public ISearchProvider SearchProvider { get; set; }

		[Mandatory]
		public ILanguageService LanguageService { get; set; }

		public ISearch<T> Find(CultureInfo culture = null)
		{
			var indexLocation = GetIndexLocationForReading(culture);
			var searcherTaxonomyManager = this.GetManager<T>(indexLocation);
			return new LuceneSearch<T>(new LuceneIndexReader<T>(Definition, indexLocation), searcherTaxonomyManager, Log);
		}

		/// <summary>
		/// Fallback order: an explicit culture is used as given, even if no configured language
		/// matches it. Otherwise the current culture is used if some language has exactly that
		/// code, and failing that, the language first by SimpleDistance. Building a location
		/// creates its folders on disk, so a read can leave empty culture directories behind.
		/// </summary>
		public LuceneIndexLocation<T> GetIndexLocationForReading(CultureInfo culture)
		{
			var indexLocation =
				MaybeSpecificCulture(culture) ??
				MaybeExistingLanguage(LocalizationContext.CurrentCulture) ??
				MaybeClosestRelative(LocalizationContext.CurrentCulture);


			// Reached only when no culture was passed and LanguageService returns no languages.
			if (indexLocation == null)
				throw new InvalidOperationException();

			return indexLocation;
		}

		private LuceneIndexLocation<T> MaybeClosestRelative(CultureInfo culture)
		{
			// A null culture is compared as the empty string, so a language is still chosen
			// whenever any exist; ties keep the order LanguageService returned, since OrderBy is
			// stable.
			var commaSeperatedString = culture?.Name ?? "";
			var language = LanguageService.GetAllLanguages().OrderBy(l => l.CultureCode.SimpleDistance(commaSeperatedString)).FirstOrDefault();

			if (language == null) return null;

			// GetCultureInfo throws CultureNotFoundException if the stored code is not a known
			// culture.
			var cultureInfo = CultureInfo.GetCultureInfo(language.CultureCode);

			return new LuceneIndexLocation<T>(this.SearchProvider.Location.LocalPath, this, cultureInfo);
		}

		private LuceneIndexLocation<T> MaybeExistingLanguage(CultureInfo culture)
		{
			if (culture == null) return null;
			if (LanguageService.GetAllLanguages().Any(l => (l.CultureCode == culture.Name)))
				return new LuceneIndexLocation<T>(this.SearchProvider.Location.LocalPath, this, culture);

			return null;
		}

		private LuceneIndexLocation<T> MaybeSpecificCulture(CultureInfo culture)
		{
			if (culture != null)
				return new LuceneIndexLocation<T>(this.SearchProvider.Location.LocalPath, this, culture);

			return null;
		}

		/// <summary>
		/// The registry is asked with the type argument T2 and the culture, and the factory opens
		/// the index and taxonomy directories. Opening a directory with no committed index throws
		/// IndexNotFoundException, which is turned into a message naming the type, culture and
		/// path.
		/// </summary>
		private SearcherTaxonomyManager GetManager<T2>(LuceneIndexLocation<T> indexLocation)
		{
			try
			{
				return SearchManagerRegistry.GetOrAdd<T2>(
						indexLocation.CultureInfo, 
						() => new SearcherTaxonomyManager(indexLocation.IndexDirectory, indexLocation.TaxoDirectory, null))
					.Value;
			}
			catch (IndexNotFoundException)
			{
				throw new LuceneIndexMissingError(
						"Searching for " + typeof(T).Name + " in " + indexLocation.CultureInfo.EnglishName + ", I did not find the index files at '" + indexLocation.Location.AbsolutePath + "'." +
                        " Please check the base path in zenvalix/Configuration/Search.config and index everything from scratch.");
			}
		}

		public ISearch<TProjection> Find<TProjection>(CultureInfo culture = null) where TProjection : class
		{
			var indexLocation = GetIndexLocationForReading(culture);
			var searcherTaxonomyManager = this.GetManager<TProjection>(indexLocation);
			return new LuceneSearch<TProjection>(
				new LuceneIndexReader<T>(Definition, indexLocation), searcherTaxonomyManager, Log);
		}

		public IRawSearch<T> FindRaw(object query, CultureInfo culture = null)
		{
			var indexLocation = GetIndexLocationForReading(culture);
			var searcherTaxonomyManager = this.GetManager<T>(indexLocation);

			// The location and manager are resolved before this check, so their folders and
			// manager exist even when the query is rejected.
			if (!(query is Query luceneQuery))
			{
				throw new NotSupportedException("The Lucene ISearch provider built into Zenvalix only supports raw queries as a Lucene.Net.Search.Query.");
			}


			return new LuceneSearch<T>(
				new LuceneIndexReader<T>(Definition, indexLocation),
				searcherTaxonomyManager, luceneQuery, Log);
		}

		public IRawSearch<TProjection> FindRaw<TProjection>(object query, CultureInfo culture = null)
		{
			var indexLocation = GetIndexLocationForReading(culture);
			var searcherTaxonomyManager = this.GetManager<TProjection>(indexLocation);

			if (!(query is Query luceneQuery))
			{
				throw new NotSupportedException("The Lucene ISearch provider built into Zenvalix only supports raw queries as a Lucene.Net.Search.Query.");
			}

			return new LuceneSearch<TProjection>(
				new LuceneIndexReader<T>(Definition, indexLocation),
				searcherTaxonomyManager, luceneQuery, Log);
		}
	}
}
