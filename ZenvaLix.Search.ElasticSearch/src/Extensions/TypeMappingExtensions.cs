using System.Linq;
using Nest;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search.ElasticSearch.Extensions
{
    public static class TypeMappingExtensions
    {
        /// <summary>
        /// The mapping an index is created with (see IndexWriter.EnsureIndex): every text is a keyword, matched as written and
        /// faceted on, with an "analyzed" sub-field for full-text queries and a "suggest" sub-field for suggestions (see Search);
        /// the definition's dictionary fields are nested, so one key of them can be queried, faceted and sorted on.
        /// </summary>
        public static ITypeMapping GetTypeMapping(this IIndexDefinition definition)
        {
            var texts = new Nest.Properties { { "analyzed", new TextProperty() }, { "suggest", new TextProperty() } };
            var dictionaries = definition.ModelType.GetProperties()
                .Where(p => p.PropertyType.IsDictionary() && definition.GetFieldDefinition(p.Name) != null)
                .ToDictionary(p => (PropertyName)p.Name, p => (IProperty)new NestedProperty());
            return new TypeMapping
            {
                DynamicTemplates = new DynamicTemplateContainer
                {
                    { "texts", new DynamicTemplate { MatchMappingType = "string", Mapping = new KeywordProperty { Fields = texts } } }
                },
                Properties = new Nest.Properties(dictionaries)
            };
        }
    }
}
