// Stands in for RavenDB's Raven.Abstractions.Data types that the code uses: the facet setup document
// (FacetSetup/Facet/FacetMode), facet query results (FacetResults/FacetResult/FacetValue) and the
// bulk insert options.
using System.Collections.Generic;

namespace Raven.Abstractions.Data
{
    /// <summary>
    /// A document listing the facets to count; it is stored like any other document under its Id.
    /// </summary>
    public class FacetSetup
    {
        public FacetSetup()
        {
            Facets = new List<Facet>();
        }

        public string Id { get; set; }

        public List<Facet> Facets { get; set; }
    }

    /// <summary>
    /// One facet to count: Default counts each distinct value of the field Name, Ranges counts the
    /// documents whose numeric value falls in each of the Ranges (e.g. "[Dx0 TO Dx10]").
    /// </summary>
    public class Facet
    {
        public Facet()
        {
            Ranges = new List<string>();
        }

        public FacetMode Mode { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public List<string> Ranges { get; set; }
    }

    public enum FacetMode
    {
        Default,
        Ranges
    }

    /// <summary>
    /// Facet counts keyed by facet name.
    /// </summary>
    public class FacetResults
    {
        public FacetResults()
        {
            Results = new Dictionary<string, FacetResult>();
        }

        public Dictionary<string, FacetResult> Results { get; set; }
    }

    public class FacetResult
    {
        public FacetResult()
        {
            Values = new List<FacetValue>();
        }

        public List<FacetValue> Values { get; set; }
    }

    /// <summary>
    /// A counted value: Range holds the value (or the range text for range facets).
    /// </summary>
    public class FacetValue
    {
        public string Range { get; set; }

        public int Hits { get; set; }
    }

    public class BulkInsertOptions
    {
        /// <summary>
        /// When false, storing a document under a key that already exists fails.
        /// </summary>
        public bool CheckForUpdates { get; set; }

        /// <summary>
        /// Kept for the callers; the in-process store has no indexes to refresh, queries always see
        /// the current documents.
        /// </summary>
        public bool CheckReferencesInIndexes { get; set; }
    }
}
