/*
 * Rebuilds a per-language product search index in RavenDB. The map is a fixed template whose
 * culture placeholder is replaced by the language's culture code. The existing index of the same
 * name is deleted, and a new definition is then put with a keyword analyzer for all fields and a
 * double sort option for each non-deleted price group. Because of this, running the task again for
 * the same language replaces the earlier index.
 */
using System.Linq;
using Raven.Abstractions.Indexing;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.RavenDB;

namespace ZenvaLix.Pipelines.Language
{
    public class CreateIndexTask : IPipelineTask<Infrastructure.Globalization.Language>
    {
        readonly IRavenDbStoreProvider _storeProvider;
        readonly IRepository<PriceGroup> _priceGroupRepository;

        public CreateIndexTask(IRavenDbStoreProvider storeProvider, IRepository<PriceGroup> priceGroupRepository)
        {
            _storeProvider = storeProvider;
            _priceGroupRepository = priceGroupRepository;
        }

        public PipelineExecutionResult Execute(Infrastructure.Globalization.Language subject)
        {
            var store = _storeProvider.GetStore();

            // The map walks each product and its variants recursively. String property values are
            // wrapped as one-item sequences, so single-value and multi-value properties are
            // indexed alike. Each field is named by the definition field's display name for the
            // culture, or by its key when that is missing, and pre-value display names are
            // substituted for values in the same way. Prices become one field per price key.
            const string map = @"docs.Products.Select(product => new {
	                                    product.ProductDefinition,
	                                    product.ThumbnailImageUrl,
	                                    product.PrimaryImageUrl,
	                                    product.Sku,
	                                    product.VariantSku,
	                                    product.Name,
	                                    product.DisplayOnSite,
	                                    product.Weight,
	                                    product.AllowOrdering,
	                                    product.ModifiedBy,
	                                    product.ModifiedOn,
	                                    product.CreatedOn,
	                                    product.CreatedBy,
	                                    Rating = this.Recurse(product, x => x.Variants).Select(x => new[] {x.Rating}),
	                                    product.CategoryIds,
                                        _ = this.Recurse(product, x => x.Variants).Select(x => x.Properties.Select(y => y.Value.Select(z => (z.Value is string ? (IEnumerable<object>) new [] { z.Value } : (IEnumerable<object>) z.Value).Select(v => this.CreateField(LoadDocument(product.ProductDefinition).Fields.SingleOrDefault(field => field.Name == z.Key).Properties[""{CULTURECODE}""][""DisplayName""] ?? z.Key, LoadDocument(LoadDocument(product.ProductDefinition).Fields.SingleOrDefault(field => field.Name == z.Key).DataTypeId).PreValues.SingleOrDefault(preValue => preValue.Value == v).Properties[""{CULTURECODE}""][""DisplayName""] ?? v))))),
                                        __ = this.Recurse(product, x => x.Variants).Select(x => x.Prices.Select(y => this.CreateField(y.Key, y.Value)))
                                    })";
            // For example, culture code en-GB gives the index Products/ByPropertyRecurse/en-GB,
            // with en-GB used in every display-name lookup.
            string indexMap = map.Replace("{CULTURECODE}", subject.CultureCode);
            string indexName = "Products/ByPropertyRecurse/{0}".FormatWith(subject.CultureCode);

            store.DatabaseCommands.DeleteIndex(indexName);

            var indexDefinition = new IndexDefinition
            {
                Map = indexMap,
                Analyzers =
                {
                    {"__all_fields", "KeywordAnalyzer"}
                }
            };

            // Only non-deleted price groups get a numeric sort option, keyed by the group's name.
            foreach (var priceGroup in _priceGroupRepository.Select(x => !x.Deleted))
            {
                indexDefinition.SortOptions.Add(priceGroup.Name, SortOptions.Double);
            }

            store.DatabaseCommands.PutIndex(indexName, indexDefinition);

            return PipelineExecutionResult.Success;
        }
    }
}
