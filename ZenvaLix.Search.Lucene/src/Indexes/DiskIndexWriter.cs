using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Facet;
using Lucene.Net.Facet.Taxonomy.Directory;
using Lucene.Net.Index;
using ZenvaLix.Extensions;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Lucene.Serialization;
using LuceneIndexWriter = Lucene.Net.Index.IndexWriter;

namespace ZenvaLix.Search.Lucene.Indexes
{
    /// <summary>
    /// Writes the models of one index in one culture to its location: each batch is serialized (see Serializer),
    /// its facets go to the taxonomy, the batch is committed and the searchers of the location are refreshed.
    /// </summary>
    public class DiskIndexWriter : BaseIndexWriter
    {
        private readonly NonGeneric.IIndexDefinition _definition;
        private readonly IndexLocation _location;
        private readonly Serializer _serializer;
        private readonly FacetsConfig _facetsConfig;

        public DiskIndexWriter(NonGeneric.IIndexDefinition definition, IndexLocation location)
        {
            _definition = definition;
            _location = location;
            _serializer = new Serializer(definition);
            _facetsConfig = definition.GetFacetsConfig();
        }

        public override void AddBatch(IEnumerable<object> batch)
        {
            Write((writer, taxonomy) => batch.ForEach(item => writer.AddDocument(_facetsConfig.Build(taxonomy, _serializer.Serialize(item)))));
        }

        /// <summary>
        /// Replaces the documents of the items that are in the index, and adds the others.
        /// </summary>
        public override void UpdateBatch(IEnumerable<object> batch)
        {
            Write((writer, taxonomy) => batch.ForEach(item =>
                writer.UpdateDocument(IdTerm(item), _facetsConfig.Build(taxonomy, _serializer.Serialize(item)))));
        }

        public override void DeleteBatch(IEnumerable<object> batch)
        {
            Write((writer, taxonomy) => writer.DeleteDocuments(batch.Select(IdTerm).ToArray()));
        }

        private Term IdTerm(object item)
        {
            return new Term(_definition.IdFieldName, _definition.GetId(item));
        }

        private void Write(System.Action<LuceneIndexWriter, DirectoryTaxonomyWriter> write)
        {
            var config = new IndexWriterConfig(CultureInfoExtensions.Version, _location.CultureInfo.GetAnalyzer());
            using (var writer = new LuceneIndexWriter(_location.IndexDirectory, config))
            using (var taxonomy = new DirectoryTaxonomyWriter(_location.TaxoDirectory, OpenMode.CREATE_OR_APPEND))
            {
                write(writer, taxonomy);
                taxonomy.Commit();
                writer.Commit();
            }
            LuceneClientRegistry.RefreshIfNeeded(_location);
        }
    }
}
