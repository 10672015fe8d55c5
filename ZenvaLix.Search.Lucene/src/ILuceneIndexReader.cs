using System;
using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Search;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search.Lucene
{
    /// <summary>
    /// Index reader for a fixed version of a Lucene field.
    /// </summary>
    public interface ILuceneIndexReader
    {
        /// <summary>
        /// A copy of the active <see cref="LuceneIndexReaderFactory.FacetsConfig"/>.
        /// </summary>
        FacetsConfig FacetsConfig { get; }
        
        /// <summary>
        /// Gets the location.
        /// </summary>
        Uri Location { get; }

        /// <summary>
        /// Unwraps the document.
        /// </summary>
        T2 UnwrapDocument<T2>(Document document);

        /// <summary>
        /// Create a full text query.
        /// </summary>
        Query CreateFullTextQuery(string fieldName, string fieldValue, int slop);

        /// <summary>
        /// Gets the facets options for this version.
        /// </summary>
        Dictionary<string, FacetOptions> GetFacetsOptions();

        /// <summary>
        /// Gets the field types for this index.
        /// </summary>
        Dictionary<string, Type> GetFieldTypes();

        /// <summary>
        /// Determine if there are prices.
        /// </summary>
        /// <param name="pricesFieldName"></param>
        /// <returns></returns>
        bool HasPrices(out string pricesFieldName);

        /// <summary>
        /// Gets the analyzer utility.
        /// </summary>
        /// <returns></returns>
        LuceneSuggesterUtility GetAnalyzerUtility();
    }
}
