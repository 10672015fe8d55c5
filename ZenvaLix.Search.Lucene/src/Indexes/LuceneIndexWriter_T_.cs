/*
 * Turns entities of one type into Lucene documents at a culture-specific location, keeping a main
 * index with a facet taxonomy and a separate suggestions index in step. Adding writes documents
 * and then suggestions, deleting removes id terms from both indexes, and updating deletes and then
 * adds. Each operation opens and disposes its own IndexWriter per directory, then makes sure a
 * searcher manager is registered for the type and culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Facet.Taxonomy.Directory;
using Lucene.Net.Index;
using Lucene.Net.Search;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Lucene.Indexes
{
    public partial class LuceneIndexWriter<T> : BaseIndexWriter
    {
        private readonly IIndexDefinition<T> _indexDefinition;
        private readonly LuceneIndexLocation<T> _indexLocation;
        private readonly ILoggingService _log;

        public Analyzer Analyzer { get; }

        public FacetsConfig FacetsConfig { get; }

        public LuceneIndexWriter(IIndexDefinition<T> indexDefinition, LuceneIndexLocation<T> indexLocation,
            ILoggingService log)
        {
            _indexDefinition = indexDefinition;
            _indexLocation = indexLocation;
            _log = log;
            // The culture-chosen analyzer serves both the main and the suggestions writers, so
            // text in both is tokenized alike.
            Analyzer = indexLocation.CultureInfo.GetAnalyzer();
            FacetsConfig = indexDefinition.GetFacetsConfig();
        }

        private void EnsureSearchManagerExists()
        {
            try
            {
                // Runs after the writes in each public operation, so the directories it opens
                // already hold the committed index; a missing index is logged with its location
                // and rethrown.
                SearchManagerRegistry.GetOrAdd<T>(_indexLocation.CultureInfo,
                    () => new SearcherTaxonomyManager(_indexLocation.IndexDirectory, _indexLocation.TaxoDirectory, null));
            }
            catch (IndexNotFoundException ex)
            {
                _log.Log<LuceneIndexWriter<T>>(ex, $"No index found at: {_indexLocation.Location}. Try to reindex again!");
                throw;
            }
        }

        public override void AddBatch(IEnumerable<object> batch)
        {
            AddBatchInternal(batch);
            AddSuggestions(batch);

            EnsureSearchManagerExists();
        }

        private void AddSuggestions(IEnumerable<object> batch)
        {
            var suggestions = batch
                .Select(GetSuggestionsInputs)
                .SelectMany(x => x.ToList());

            using (var writer = new IndexWriter(_indexLocation.SuggestionsDirectory,
                new IndexWriterConfig(CultureInfoExtensions.Version, Analyzer)))
            {
                foreach (var suggestion in suggestions)
                {
                    Document doc = suggestion.ToDocument(GetIdField());
                    writer.AddDocument(doc);
                }
            }
        }

        private void AddBatchInternal(IEnumerable<object> batch)
        {
            // Documents are built lazily in id order as the writer enumerates them;
            // FacetsConfig.Build needs the taxonomy writer to turn each document's facet fields
            // into taxonomy entries.
            var documents = batch.OrderBy(GetId)
                .Select(WrapEntityInDocument);

            using (var writer = new IndexWriter(_indexLocation.IndexDirectory,
                new IndexWriterConfig(CultureInfoExtensions.Version, Analyzer)))
            {
                // The taxonomy is opened for append so categories from earlier batches are kept;
                // the nesting disposes it before the index writer.
                using (var taxoWriter =
                    new DirectoryTaxonomyWriter(_indexLocation.TaxoDirectory, OpenMode.CREATE_OR_APPEND))
                {
                    foreach (Document document in documents)
                        writer.AddDocument(FacetsConfig.Build(taxoWriter, document));
                }
            }
        }

        public override void DeleteBatch(IEnumerable<object> batch)
        {
            // The batch's ids are removed from both indexes; the taxonomy is left as it is.
            using (var writer = new IndexWriter(_indexLocation.IndexDirectory,
                new IndexWriterConfig(CultureInfoExtensions.Version, Analyzer)))
            {
                DeleteBatch(batch, writer);
            }

            using (var writer = new IndexWriter(_indexLocation.SuggestionsDirectory,
                new IndexWriterConfig(CultureInfoExtensions.Version, Analyzer)))
            {
                DeleteBatch(batch, writer);
            }

            EnsureSearchManagerExists();
        }

        private void DeleteBatch(IEnumerable<object> batch, IndexWriter indexWriter)
        {
            // One exact Term per entity on the id field; an id with no document simply matches
            // nothing.
            var terms = batch.OrderBy(x => GetId(x)).Select(x => new Term(GetIdField(), GetId(x)));
            indexWriter.DeleteDocuments(terms.ToArray());
        }

        public override void UpdateBatch(IEnumerable<object> batch)
        {
            // Deleting first means an entity already indexed is replaced rather than duplicated,
            // and one not yet indexed is just added.
            DeleteBatch(batch);
            AddBatchInternal(batch);
            AddSuggestions(batch);

            EnsureSearchManagerExists();
        }

        private string GetId(object x)
        {
            // The object must be a T; anything else throws InvalidCastException.
            return _indexDefinition.GetId((T)x);
        }

        private string GetIdField()
        {
            return _indexDefinition.IdFieldName;
        }

        private bool ShouldFacet(string prop, string fieldValue)
        {
            // Faceted only when the definition lists the field as a facet that is not a range
            // facet and the value is non-empty, so "" yields no facet.
            return _indexDefinition.Facets.TryGetValue(prop, out var facetOptions) && !facetOptions.IsRangeFacet() &&
                   fieldValue != "";
        }

        private bool ShouldInclude(string prop)
        {
            // Properties missing from Fields are left out altogether, as are those whose options
            // contain ExplicitExclude.
            return _indexDefinition.Fields.TryGetValue(prop, out var options) &&
                   (options & IndexOptions.ExplicitExclude) != IndexOptions.ExplicitExclude;
        }

        private bool ShouldFullTextIndex(string property)
        {
            return _indexDefinition.Fields.TryGetValue(property, out var indexOptions) &&
                   (indexOptions & IndexOptions.FullTextIndex) > 0;
        }

        private Field.Store ShouldStore(string property)
        {
            // Stored only when the Stored flag is set; unlisted properties are not stored.
            if (_indexDefinition.Fields.TryGetValue(property, out var indexOptions))
                return (indexOptions & IndexOptions.Stored) > 0
                    ? Field.Store.YES
                    : Field.Store.NO;
            return Field.Store.NO;
        }

        private IEnumerable<SuggestionInput> GetSuggestionsInputs(object entity)
        {
            // Only declared properties named in SuggestionFields give suggestions, one per
            // property with its value as text; the iterator runs only when AddSuggestions
            // enumerates it.
            var suggestionFieldProperties = GetDeclaredProperties(entity)
                .Where(prop => _indexDefinition.SuggestionFields.Contains(prop.Name));

            foreach (PropertyInfo suggestionFieldProperty in suggestionFieldProperties)
            {
                var suggestionFieldValue = suggestionFieldProperty.GetValue(entity);
                var id = GetId(entity);

                yield return new SuggestionInput(suggestionFieldValue.ToString(), id);
            }
        }

        private Document WrapEntityInDocument(object entity)
        {
            var doc = new Document();

            // Indexer properties are skipped because GetValue without index arguments cannot read
            // them; each other included property is expanded by WrapValue with its own store
            // setting.
            GetDeclaredProperties(entity)
                .Where(prop => prop.GetIndexParameters().Length == 0 && ShouldInclude(prop.Name))
                .ForEach(prop =>
                {
                    WrapValue(prop.Name, prop.GetValue(entity), ShouldStore(prop.Name))
                        .ForEach(field => doc.Add(field));
                });

            WrapProperties(entity)
                .ForEach(field => doc.Add(field));

            // Dynamic members go through the same include and store rules; one that TryGetMember
            // cannot supply is skipped.
            if (entity is DynamicObject dynamicData)
            {
                dynamicData
                    .GetDynamicMemberNames()
                    .Where(prop => ShouldInclude(prop))
                    .ForEach(prop =>
                    {
                        var binder = new RuntimeGetMemberBinder(prop);
                        if (dynamicData.TryGetMember(binder, out var itemValue))
                        {
                            WrapValue(prop, itemValue, ShouldStore(prop))
                                .ForEach(field => doc.Add(field));
                        }
                    });
            }

            return doc;
        }

        private IEnumerable<Field> WrapDictionary(string propertyName, IDictionary dictionary, Field.Store store)
        {
            foreach (var item in dictionary)
            {
                // Other item types are skipped. A property Attributes holding {Color: Red} yields
                // Attributes=Color, recording which keys exist, then whatever WrapValue makes for
                // Color with value Red.
                if (item is DictionaryEntry)
                {
                    var entry = (DictionaryEntry)item;
                    yield return new StringField(propertyName, $"{entry.Key}", store);

                    foreach (var field in WrapValue($"{entry.Key}", entry.Value, store))
                        yield return field;
                }
            }
        }

        private IEnumerable<Field> WrapString(string fieldName, string fieldValue, Field.Store store)
        {
            // The StringField keeps the whole value as one exact term; with full-text indexing an
            // analyzed, always-stored TextField such as Name_ft_ is added beside it.
            yield return new StringField(fieldName, fieldValue, store);

            if (ShouldFullTextIndex(fieldName))
            {
                yield return new TextField(fieldName + "_ft_", fieldValue, Field.Store.YES);
            }

            if (ShouldFacet(fieldName, fieldValue))
            {
                yield return new FacetField(fieldName, fieldValue);
            }
        }

        private IEnumerable<Field> WrapDecimal(string s, decimal value, Field.Store store)
        {
            // Gives the formatted string for exact matching, a stored copy under name_sort and a
            // DoubleField for numeric queries; the facet label uses decimal.ToString, which
            // follows the thread's current culture rather than DecimalFormatter.
            yield return new StringField(s ?? "", DecimalFormatter.FormatDecimal(value), store);
            yield return new StringField($"{s}_sort", DecimalFormatter.FormatDecimal(value), Field.Store.YES);
            yield return new DoubleField(s ?? "", Convert.ToDouble(value), Field.Store.YES);
            if (ShouldFacet(s, value.ToString()))
            {
                yield return new FacetField(s ?? "", value.ToString());
            }
        }

        private IEnumerable<Field> WrapNumericType(string fieldName, object value, Field.Store store)
        {
            Field field;
            // A short is widened into an Int32Field and a long uses Int64Field; any other type,
            // null included, throws ArgumentException before anything is yielded.
            switch (value)
            {
                case int i:
                    field = new Int32Field(fieldName ?? "", i, store);
                    break;
                case short s:
                    field = new Int32Field(@fieldName ?? "", (int)s, store);
                    break;
                case long l:
                    field = new Int64Field(@fieldName ?? "", l, store);
                    break;
                default:
                    throw new System.ArgumentException(
                        $"A value of type: {value?.GetType()}" +
                        " is not a valid argument. Supported types are: int, short and long.");
            }

            yield return field;

            if (ShouldFacet(fieldName, value.ToString()))
            {
                yield return new FacetField(fieldName ?? "", value.ToString());
            }
        }

        private IEnumerable<Field> WrapProperties(object entity)
        {
            // Found by reflection as a non-public instance field of T; when it is absent or not an
            // IDictionary, no fields are produced.
            var propertiesField = typeof(T).GetField("_userDefinedFields", BindingFlags.NonPublic | BindingFlags.Instance);

            if (!(propertiesField?.GetValue(entity) is IDictionary properties)) yield break;
            foreach (var prop in properties)
            {
                if (prop is DictionaryEntry)
                {
                    var entry = (DictionaryEntry)prop;

                    if (!ShouldInclude(entry.Key.ToString())) continue;

                    // An included key Size yields a field named after the dictionary field holding
                    // Size, stored per that field's option, then the fields WrapProperty makes for
                    // Size under the key's own option.
                    yield return new StringField(propertiesField.Name, $"{entry.Key}",
                        ShouldStore(propertiesField.Name));

                    var wrapProperty = WrapProperty(entry.Key.ToString(), properties[entry.Key],
                        ShouldStore(entry.Key.ToString()));

                    foreach (var field in wrapProperty)
                        yield return field;
                }
            }
        }

        private static string[] SplitEnumMultiValue(object value)
        {
            // "Red|Blue" gives ["Red", "Blue"]; a value without a bar gives a one-item array.
            return value.ToString().Split('|');
        }
    }
}
