using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Search;

namespace ZenvaLix.Search.Lucene
{
    /// <summary>
    /// Reads the documents of one index location back into models, and gives the searches what they need of the
    /// index definition there (see Deserializer).
    /// </summary>
    public interface IDeserializer
    {
        IndexLocation Location { get; }
        FacetsConfig FacetsConfig { get; }
        Query CreateFullTextQuery(string fieldName, string fieldValue, int slop);
        T2 Deserialize<T2>(Document document);
        Dictionary<string, IFacetDefinition> GetFacets();
        LuceneSuggesterUtility GetAnalyzerUtility();
    }
}
