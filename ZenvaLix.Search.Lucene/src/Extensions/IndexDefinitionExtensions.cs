/*
 * Builds a Lucene facet configuration that marks every facet of the index definition as
 * multi-valued and requires dimension counts for it.
 */
using Lucene.Net.Facet;

namespace ZenvaLix.Search.Lucene.Extensions
{
    public static class IndexDefinitionExtensions
    {
        public static FacetsConfig GetFacetsConfig(this NonGeneric.IIndexDefinition indexDefinition)  
        {
            var facetsConfig = new FacetsConfig();

            foreach (var facet in indexDefinition.GetFacets())
            {
                facetsConfig.SetRequireDimCount(facet.Key, true);
                facetsConfig.SetMultiValued(facet.Key, true);
            }

            return facetsConfig;
        }
    }
}
