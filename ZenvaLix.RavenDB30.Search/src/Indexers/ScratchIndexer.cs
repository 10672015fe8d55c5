/*
 * Rebuilds RavenDB search data from the relational repositories. Index takes a process-wide guard
 * and records a timestamp from the store. It then runs IndexEverythingFromScratch, which indexes
 * data types, definitions, batched products, one trigger product, catalogs and two full-text index
 * definitions in that order. After a full run it deletes tagged documents whose LastModified is
 * not later than that timestamp, then stores the current time for later delta runs. In delta mode
 * only products modified after the stored time are sent, and no deletion happens. Each stage is a
 * protected virtual method and can be overridden on its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NHibernate;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Connection.Profiling;
using Raven.Client.Indexes;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;
using ZenvaLix.RavenDB30.Search.IndexCreationTasks;
using ZenvaLix.Search;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.RavenDB30.Search.Indexers
{
    public class ScratchIndexer : ZenvaLix.Search.Indexers.ScratchIndexer
    {
        /// <summary>
        /// Static, so the lock and the running flag below are shared by every instance in the
        /// process, not per indexer.
        /// </summary>
        private static readonly Object _padLock = new Object();
        /// <summary>
        /// Checked before entering the lock, so a second call made while a run is in progress logs
        /// and returns instead of waiting.
        /// </summary>
        private static bool _isRunning = false;

        private readonly ICacheProvider _cacheProvider;
        private readonly ILastIndexingTime _lastIndexingTime;
        private readonly ISessionProvider _sessionProvider;
        private readonly ILanguageService _languageService;
        private readonly IIndexer<IEnumerable<ProductCatalog>> _productCatalog;
        private readonly IIndexer<IEnumerable<Product>> _productIndexer;
        private readonly IList<IIndexer<Product>> _singleProductIndexer;
        private readonly IIndexer<IEnumerable<DataType>> _dataTypeIndexer;
        private readonly IIndexer<IEnumerable<ProductDefinitionField>> _definitionFieldFacetIndexer;
        private readonly IIndexer<IEnumerable<IDefinition>> _definitionIndexer;
        private readonly IPipeline<Language> _saveLanguagePipeline;
        private readonly IRepository<Product> _productRepository;
        private readonly IRepository<ProductDefinitionField> _productDefinitionFieldRepository;
        private readonly IRepository<ProductDefinition> _productDefinitionRepository;
        private readonly IRepository<Definition> _definitionRepository;
        private readonly IRepository<DataType> _dataTypeRepository;
        private readonly IRepository<ProductCatalog> _catalogRepository;
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// When true, each product batch reattaches the preloaded product definitions to the
        /// session before loading and clears the cache provider afterwards; when false, both steps
        /// are skipped.
        /// </summary>
        public bool ShouldClearCacheAfterEachBatch { get; set; }

        /// <summary>
        /// When true, IndexProducts only sends top-level products modified after the stored last
        /// indexing time, and Index skips the delete step, because unchanged product documents are
        /// not rewritten in such a run and would match the delete query.
        /// </summary>
        public bool ShouldOnlyIndexDeltas { get; set; }

        public ScratchIndexer(
            ILanguageService languageService,
            IIndexer<IEnumerable<ProductCatalog>> productCatalog,
            IIndexer<IEnumerable<Product>> productIndexer,
            IList<IIndexer<Product>> singleProductIndexer,
            IIndexer<IEnumerable<DataType>> dataTypeIndexer,
            IIndexer<IEnumerable<ProductDefinitionField>> definitionFieldFacetIndexer,
            IIndexer<IEnumerable<IDefinition>> definitionIndexer,
            IPipeline<Language> saveLanguagePipeline,
            IRepository<Product> productRepository,
            IRepository<ProductDefinitionField> productDefinitionFieldRepository,
            IRepository<ProductDefinition> productDefinitionRepository,
            IRepository<Definition> definitionRepository,
            IRepository<DataType> dataTypeRepository,
            IRepository<ProductCatalog> catalogRepository,
            IRavenDbStoreProvider ravenDbStoreProvider,
            ILoggingService loggingService,
            ICacheProvider cacheProvider,
            ILastIndexingTime lastIndexingTime,
            ISessionProvider sessionProvider
        )
        {
            _cacheProvider = cacheProvider;
            _lastIndexingTime = lastIndexingTime;
            _sessionProvider = sessionProvider;
            _languageService = languageService;
            _productCatalog = productCatalog;
            _productIndexer = productIndexer;
            _singleProductIndexer = singleProductIndexer;
            _dataTypeIndexer = dataTypeIndexer;
            _definitionFieldFacetIndexer = definitionFieldFacetIndexer;
            _definitionIndexer = definitionIndexer;
            _saveLanguagePipeline = saveLanguagePipeline;
            _productRepository = productRepository;
            _productDefinitionFieldRepository = productDefinitionFieldRepository;
            _productDefinitionRepository = productDefinitionRepository;
            _definitionRepository = definitionRepository;
            _dataTypeRepository = dataTypeRepository;
            _catalogRepository = catalogRepository;
            _ravenDbStoreProvider = ravenDbStoreProvider;
            _loggingService = loggingService;
        }

        /// <summary>
        /// Number of product ids fetched per batch in IndexProducts; with zero the first page is
        /// empty, so no products are indexed.
        /// </summary>
        public int BatchSize { get; set; }

        public override void Index()
        {
            // The flag is cleared in finally, so a failed run does not block later calls.
            if (_isRunning == true)
            {
                _loggingService.Log<ScratchIndexer>("Scratch indexer already running. Skipping indexing from scratch.");
                return;
            }
            _isRunning = true;
            lock (_padLock)
            {
                try
                {
                    // Taken before any indexing, this profiling timestamp becomes the upper bound
                    // of the LastModified range in the delete query.
                    var started = ((IHoldProfilingInformation)_ravenDbStoreProvider.GetStore().DatabaseCommands).ProfilingInformation.At;
                    IndexEverythingFromScratch();
                    if (!ShouldOnlyIndexDeltas)
                    {
                        DeleteDocumentsNotModifiedInBatch(started);
                    }
                    UpdateLastIndexingTime();
                }
                catch (Exception ex)
                {
                    // Any exception from indexing, deletion or the timestamp update is logged and
                    // swallowed, so the last indexing time only advances when every earlier step
                    // succeeded.
                    _loggingService.Log<ScratchIndexer>(ex);
                }
                finally
                {
                    _isRunning = false;
                }
            }
        }

        protected virtual void UpdateLastIndexingTime()
        {
            // Stores local time; the next delta run treats products whose ModifiedOn is after this
            // value as changed.
            _lastIndexingTime.UpdateLastIndexingTime(DateTime.Now);
            _loggingService.Log<ScratchIndexer>("Updating last index time.");
        }

        protected virtual void IndexEverythingFromScratch()
        {
            // Runs in sequence; an exception in one stage skips all later stages.
            IndexDataTypes();
            IndexDefinitionFields();
            IndexProducts();
            IndexProductToTriggerRatingAndPriceIndexing();
            IndexProductFullTextByNameSearch();
            IndexCatalogs();
            IndexFullTextByNameSearch();
        }

        protected virtual void IndexFullTextByNameSearch()
        {
            // The final true argument lets PutIndex overwrite an existing index of the same name,
            // so each run redeploys the definition.
            _ravenDbStoreProvider.GetStore().DatabaseCommands.PutIndex("SearchRecordsFullTextSearchByName",
                new SearchRecordsFullTextByNameSearch().CreateIndexDefinition(), true);
        }

        protected virtual void IndexProductFullTextByNameSearch()
        {
            // Deploys the Product index that maps only Name as analyzed text with suggestions,
            // replacing any earlier definition of that name.
            _ravenDbStoreProvider.GetStore().DatabaseCommands.PutIndex("ProductsFullTextByNameSearch",
                new IndexCreationTasks.ProductsFullTextByNameSearch().CreateIndexDefinition(), true);
        }

        protected virtual void IndexDataTypes()
        {
            _loggingService.Log<ScratchIndexer>(string.Format("Started indexing datatypes to RavenDB at: {0}", DateTime.UtcNow.ToString("g")));
            // All data types are loaded into memory and passed to the indexer in a single call.
            _dataTypeIndexer.Index(_dataTypeRepository.Select().ToList());
        }

        protected virtual void IndexDefinitionFields()
        {
            _loggingService.Log<ScratchIndexer>(string.Format("Started indexing definitionfields to RavenDB at: {0}", DateTime.UtcNow.ToString("g")));
            // Only facet fields that are not deleted reach the facet indexer.
            _definitionFieldFacetIndexer.Index(_productDefinitionFieldRepository.Select(x => x.Facet == true && x.Deleted == false).ToList());
            // Non-deleted product definitions and plain definitions are merged into one
            // IDefinition list so the definition indexer gets both kinds in one call; the first
            // ToList runs the query before Cast.
            var definitions = _productDefinitionRepository.Select(x => x.Deleted == false).ToList().Cast<IDefinition>().Concat(_definitionRepository.Select(x => x.Deleted == false)).ToList();
            _definitionIndexer.Index(definitions);
        }

        protected virtual void IndexProductToTriggerRatingAndPriceIndexing()
        {
            //Indexing a single product to trigger the indexing of rating, pricing and etc.
            Product product = _productRepository.Select().FirstOrDefault();
            // With an empty product table, no single-product indexer is called.
            if (product != null)
                _singleProductIndexer.ToList().ForEach(x => x.Index(product));
        }

        protected virtual void IndexProducts()
        {
            _loggingService.Log<ScratchIndexer>(string.Format("Started indexing products at: {0}", DateTime.UtcNow.ToString("g")));
            var shouldAddMoreProductsToIndex = true;
            var offset = 0;
            var lastIndexingTime = _lastIndexingTime.LastIndexingTime();

            // For a full run the cutoff becomes a fixed early date, so every top-level product
            // passes the ModifiedOn filter.
            if (ShouldOnlyIndexDeltas == false)
            {
                lastIndexingTime = new DateTime(1900, 01, 1);
            }
            if (ShouldOnlyIndexDeltas)
            {
                _loggingService.Log<ScratchIndexer>(string.Format("Indexing only products modified later than: {0}", lastIndexingTime));
            }

            // Counts only top-level products; the number is used only in the progress logs.
            var numberOfProductsToIndex = _productRepository.Select()
                .Count(x => x.ParentProduct == null && x.ModifiedOn >= lastIndexingTime);

            _loggingService.Log<ScratchIndexer>(string.Format("Indexing of {0} products started. Batchsize: {1}", numberOfProductsToIndex, this.BatchSize));

            // Definitions are loaded once and reused for every batch.
            var allProductDefinitions = _productDefinitionRepository.Select(new AllProductDefinitionsQuery()).ToList();
            var session = _sessionProvider.GetSession();
            long totalMS = 0;
            
            // Pages through top-level product ids by offset. For example, 250 matching products
            // with BatchSize 100 give batches at offsets 0, 100 and 200; the query at offset 300
            // is empty, so the loop ends and the final log reports 300.
            while (shouldAddMoreProductsToIndex)
            {
                var indexingProductsTimer = Stopwatch.StartNew();

                // Runs before the batch query so the definitions loaded earlier are attached to
                // the session again; it and ClearCache are gated on the same flag.
                ReassociateDefinitionsWithSession(allProductDefinitions, session);
                long reassociationDurationInMs = indexingProductsTimer.ElapsedMilliseconds;

                // Only ids are fetched here; the products themselves are loaded by a separate
                // query that leaves out definitions.
                var partialProductIds = _productRepository.Select()
                    .Where(x => x.ParentProduct == null && x.ModifiedOn > lastIndexingTime)
                    .Skip(offset)
                    .Take(BatchSize)
                    .Select(x => x.ProductId)
                    .ToList();

                shouldAddMoreProductsToIndex = partialProductIds.Any();
                if (shouldAddMoreProductsToIndex == false)
                {
                    _loggingService.Log<ScratchIndexer>("No more products to index!");
                    break;
                }

                IEnumerable<Product> products = null;
                if (partialProductIds.Any())
                {
                    products = _productRepository.Select(new MultipleProductQueryWithoutDefinitions(partialProductIds));
                }

                // One stopwatch covers the whole batch: the time up to here is reported as load
                // time, and the rest up to Stop as indexing time.
                long productLoadMS = indexingProductsTimer.ElapsedMilliseconds;

                _productIndexer.Index(products);
                indexingProductsTimer.Stop();

                _loggingService.Log<ScratchIndexer>(string.Format("Indexed {0}-{1} of {2} products. Took {3} ms Total. Load products from SQL took: {4} ms. Associate definitions with session took: {5} ms. Indexing to raven took: {6}"
                    , offset, offset + BatchSize, numberOfProductsToIndex, indexingProductsTimer.ElapsedMilliseconds, productLoadMS, reassociationDurationInMs, indexingProductsTimer.ElapsedMilliseconds - productLoadMS));

                // Runs after the batch has been indexed and before the next page of ids is
                // fetched.
                ClearCache();

                offset += BatchSize;
                totalMS += indexingProductsTimer.ElapsedMilliseconds;
            }
            _loggingService.Log<ScratchIndexer>(string.Format("Indexed {0} products. Took {1} ms", offset, totalMS));
        }

        protected virtual void ReassociateDefinitionsWithSession(List<ProductDefinition> definitions, ISession session)
        {
            if (ShouldClearCacheAfterEachBatch)
            {
                foreach (var definition in definitions)
                {
                    // LockMode.None reattaches the detached definition to the session without a
                    // database lock or version check.
                    session.Lock(definition, LockMode.None);
                }
            }
        }

        protected virtual void ClearCache()
        {
            if (ShouldClearCacheAfterEachBatch)
            {
                var stopwatch = Stopwatch.StartNew();
                // Timed separately so its cost shows up in the log.
                _cacheProvider.ClearCache();
                stopwatch.Stop();
                _loggingService.Log<ScratchIndexer>(string.Format("Clear cache took: {0} MS", stopwatch.ElapsedMilliseconds));
            }
        }

        protected virtual void IndexCatalogs()
        {
            _loggingService.Log<ScratchIndexer>(string.Format("Started indexing catalogs to RavenDB at: {0}", DateTime.UtcNow.ToString("g")));
            // Only catalogs not flagged deleted are sent.
            _productCatalog.Index(_catalogRepository.Select().Where(x => x.Deleted == false).ToList());
        }

        protected virtual void IndexLanguages()
        {
            _loggingService.Log<ScratchIndexer>(string.Format("Started indexing Languages to RavenDB at: {0}", DateTime.UtcNow.ToString("g")));
            // Each language is passed through the save pipeline one at a time rather than to an
            // indexer.
            foreach (Language item in _languageService.GetAllLanguages())
            {
                _saveLanguagePipeline.Execute(item);
            }
        }

        protected virtual void DeleteDocumentsNotModifiedInBatch(DateTime scratchIndexerStartedTime)
        {
            // Lucene query over entity tag and LastModified: it matches documents in the listed
            // collections whose LastModified is at or before the start time, which is written in
            // the sortable "s" format.
            var deleteQuery = String.Format("(\r\n" +
                    "\t\t\t\t\t\tTag: ProductCatalogs\tOR \r\n" +
                    "\t\t\t\t\t\tTag: Products\t\t\tOR \r\n" +
                    "\t\t\t\t\t\tTag: DataTypes\t\t\tOR \r\n" +
                    "\t\t\t\t\t\tTag: Definitions\t\tOR \r\n" +
                    "\t\t\t\t\t\tTag: FacetSetups\r\n" +
                    "\t\t\t\t\t  ) AND (LastModified: [NULL TO {0}])",
                    scratchIndexerStartedTime.ToString("s"));

            var isDefinitionDocumentsDeleted = false;
            var tries = 1;

            _loggingService.Log<ScratchIndexer>(string.Format("Started deleting old entries. {0}", DateTime.UtcNow.ToString("G")));
            // Retries while the index is stale; after ten failed tries the error goes up to Index,
            // which logs it and releases the indexing lock.
            while (isDefinitionDocumentsDeleted == false)
            {
                // Waits ten seconds before every attempt, including the first, giving the
                // entity-name index time to catch up.
                Thread.Sleep(10000);
                try
                {
                    var store = _ravenDbStoreProvider.GetStore();
                    using (var session = store.OpenSession())
                    {
                        // Creates or updates the Raven/DocumentsByEntityName index before the
                        // delete queries it; AllowStale false makes the delete throw while that
                        // index is stale.
                        new RavenDocumentsByEntityName().Execute(store);
                        ((IAdvancedDocumentSessionOperations)session.Advanced).DocumentStore.DatabaseCommands.DeleteByIndex("Raven/DocumentsByEntityName", new IndexQuery { Query = deleteQuery }, new BulkOperationOptions { AllowStale = false });
                    }
                    isDefinitionDocumentsDeleted = true;
                    _loggingService.Log<ScratchIndexer>(string.Format("Deleted old entries. {0} in {1} tries.", DateTime.UtcNow.ToString("G"), tries));
                }
                catch (Exception)
                {
                    isDefinitionDocumentsDeleted = false;
                    _loggingService.Log<ScratchIndexer>(string.Format("{0} tries for deleting old entries - index are stale. - {1}", tries, DateTime.UtcNow.ToString("G")));
                    // Every exception counts as a failed try, not only staleness; tries starts at
                    // 1, so the rethrow comes on the tenth failure after about 100 seconds of
                    // sleeping.
                    if (tries == 10) throw;
                    tries++;
                }
            }
        }
    }
}
