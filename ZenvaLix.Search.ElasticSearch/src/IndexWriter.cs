using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Extensions;
using ZenvaLix.Search.ElasticSearch.Extensions;
using ZenvaLix.Search.ElasticSearch.Serialization;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Search.NonGeneric;
using Elasticsearch.Net;
using Nest;

namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// Writes batches for one index into the per-culture index behind its write alias, creating the
    /// index on first use and refreshing it after every batch.
    /// </summary>
    public class IndexWriter : IIndexWriter
    {
        public IndexWriter(IIndex index, IndexLocation location, ElasticClient client)
        {
            _index = index;
            _location = location;
            _client = client;
            _serializer = new Serializer(index.Definition);
        }

        public IEnumerable<IndexResult> UpsertBatch(IEnumerable<object> batch, CultureInfo culture)
        {
            var documentsOrErrors = SerializeBatch(batch);

            // Serialization failures are split off here so one bad item never stops the rest of
            // the batch from being sent.
            var successful = documentsOrErrors.Select(x => x.Document).Compact();
            var partialExceptionsFromSerialization = documentsOrErrors.Select(d => d.ErrorResult).Compact();

            return UpdateInBulkAndRefresh(culture, writeAlias =>
            {
                var request = new BulkDescriptor();
                // The document id comes from the serialized field named by IdFieldName, so each
                // document must carry that field or the lookup throws.
                request.IndexMany(successful, (bd, q) => bd.Id(q[_index.Definition.IdFieldName].ToString()).Index(writeAlias));
                return _client.Bulk(request);
            }).Concat(partialExceptionsFromSerialization);
        }

        public IEnumerable<IndexResult> DeleteBatch(IEnumerable<object> batch, CultureInfo culture)
        {
            var documentsOrErrors = SerializeBatch(batch);

            var successful = documentsOrErrors.Select(x => x.Document).Compact();
            var partialExceptionsFromSerialization = documentsOrErrors.Select(d => d.ErrorResult).Compact();

            // The item results of the bulk call come first, followed by the serialization failures
            // that never reached the cluster.
            // As in UpsertBatch, the id comes from the serialized field named by IdFieldName: a serialized document has no Id
            // property for the client to infer it from.
            return UpdateInBulkAndRefresh(culture, writeAlias => _client.Bulk(new BulkDescriptor()
                    .DeleteMany(successful, (bd, q) => bd.Id(q[_index.Definition.IdFieldName].ToString()).Index(writeAlias))))
                .Concat(partialExceptionsFromSerialization);
        }

        public IEnumerable<IndexResult> DeleteBatchByKey(IEnumerable<object> keys, CultureInfo culture)
        {
            // Keys are sent as ids through their ToString form, so they must format the same way
            // as the ids written by UpsertBatch.
            return UpdateInBulkAndRefresh(culture, writeAlias => _client.Bulk(new BulkRequest(writeAlias)
            {
                Operations = keys.Select(x => new BulkDeleteOperation<object>(new Id(x.ToString()))).Cast<IBulkOperation>().ToList()
            }));
        }

        /// <summary>
        /// The culture that the batches handed on through IIndexWriter are written in (see Indexers.BatchIndexer).
        /// </summary>
        public CultureInfo Culture { get; set; }

        void IIndexWriter.AddBatch(IEnumerable<object> batch) => UpsertBatch(batch, Culture).AssertAllOK();
        void IIndexWriter.UpdateBatch(IEnumerable<object> batch) => UpsertBatch(batch, Culture).AssertAllOK();
        void IIndexWriter.DeleteBatch(IEnumerable<object> batch) => DeleteBatch(batch, Culture).AssertAllOK();

        /// <summary>
        /// Every batch is already refreshed after it is sent, so there is nothing left to do here.
        /// </summary>
        public void Commit()
        {
        }

        /// <summary>
        /// Creates the index with the mapping of <see cref="IIndex.Definition"/> and its read and write aliases, when no index points to the write alias.
        /// </summary>
        protected virtual void EnsureIndex(IndexLocation indexLocation)
        {
            var indexName = indexLocation.FullPath;
            var writeAlias = indexLocation.WriteAlias;
            var readAlias = indexLocation.ReadAlias;

            // Existence is checked through the write alias rather than the index name, so an index
            // of the other side already holding the alias counts as present.
            var indexExists = _client.GetIndicesPointingToAlias(writeAlias).FirstOrDefault() != null;
            if (!indexExists)
            {
                var response = _client.Indices.Create(indexName, c => c.Map(t => _index.Definition.GetTypeMapping())
                    .Aliases(a => a.Alias(readAlias)
                    .Alias(writeAlias, alias => alias.IsWriteIndex(true))));

                if (!response.IsValid)
                {
                    throw new QueryException(response);
                }
            }
        }

        /// <summary>
        /// Automatically serializes each item in <paramref name="batch"/> to a dictionary that can be sent into the IndexWriter and <see cref="SearchProvider.Client"/>.
        /// </summary>
        protected virtual List<DocumentOrError> SerializeBatch(IEnumerable<object> batch)
        {
            // The list is materialized so the two Select passes in the callers do not serialize
            // every item twice.
            return batch.Select(item => {
                try
                {
                    return new DocumentOrError(_serializer.Serialize(item));
                } catch (Exception e)
                {
                    // A failing item becomes an Error result with its own id, which keeps one
                    // result per input item.
                    return new DocumentOrError(new IndexResult(_index, _location, _index.Definition.GetId(item), StatusCode.Error, e.Message));
                }
            }).ToList();
        }

        /// <summary>
        /// Holds exactly one of a serialized document or a failure result; the other is always
        /// null.
        /// </summary>
        protected class DocumentOrError
        {
            public IDictionary<string, object> Document { get; }
            public IndexResult ErrorResult { get; }

            public DocumentOrError(IDictionary<string, object> document)
            {
                Document = document;
                ErrorResult = null;
            }

            public DocumentOrError(IndexResult errorResult)
            {
                Document = null;
                ErrorResult = errorResult;
            }
        }

        /// <summary>
        /// Sets up for updating, runs the given function, processes the results and refreshes the given index.
        /// </summary>
        protected virtual IEnumerable<IndexResult> UpdateInBulkAndRefresh(CultureInfo culture, Func<string, BulkResponse> bulkOperation)
        {
            // The refresh in finally also runs when EnsureIndex or the bulk call throws.
            try
            {
                var location = _location.Culture(culture);
                var writeAlias = location.WriteAlias;

                EnsureIndex(location);

                var result = bulkOperation.Invoke(writeAlias);

                if (!result.IsValid && !result.Items.Any())
                {
                    throw new QueryException(result);
                }

                // Each bulk item is Ok only when the cluster reported no error for it.
                return result.Items.Select(item => new IndexResult(_index, location, item.Id, item.Error != null ? StatusCode.Error : StatusCode.OK, item.Error?.ToString()));
            }
            finally
            {
                RefreshIndices(culture);
            }
        }

        /// <summary>
        /// Will instruct the ElasticSearchClient to refresh the index for given culture.
        /// </summary>
        protected virtual void RefreshIndices(CultureInfo culture)
        {
            // This refreshes the index for the side held in this writer's location, which is the
            // write side chosen when the writer was created.
            var fullWriteName = _location.Culture(culture).FullPath;
            _client.Indices.Refresh(fullWriteName);
        }
         
        private readonly IIndex _index;
        private readonly ElasticClient _client;
        private readonly IndexLocation _location;
        private readonly Serializer _serializer;
    }
}
