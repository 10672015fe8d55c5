/*
 * Projects catalog products into product documents and search records, and saves or deletes both
 * through the document repository. Index maps each product to one document with its variants
 * nested inside, plus one search record for the product and one for each direct variant. It then
 * saves the records, followed by the documents. Deindex derives matching ids: "products/" with the
 * ProductId, and "searchRecords/" with the Guid of the product and of each variant. The price
 * group and product price repositories arrive by property injection and are read during mapping,
 * and the virtual members let a subclass change any step.
 */
namespace ZenvaLix.Search.Indexers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ZenvaLix.Documents;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Search.Indexers.PropertyValueConverters;

    using Product = ZenvaLix.EntitiesV2.Product;

    public class RavenProductIndexer : IIndexer<IEnumerable<Product>>, IDeindexer<IEnumerable<Product>>, IIndexer<Product>, IDeindexer<Product>
    {
        private readonly IRepository _ravenDbRepository;
        private readonly ILanguageService _languageService;
        private readonly Content.IImageService _imageService;
        /// <summary>
        /// Converters are tried in list order, and the first one that supports a property converts
        /// it; see ConvertValue.
        /// </summary>
        private readonly IList<IPropertyValueConverter> _propertyValueConverters;

        /// <summary>
        /// Both price repositories are queried for every product and variant that is mapped, so
        /// they must be set before Index runs.
        /// </summary>
        [Mandatory]
        public IRepository<PriceGroup> PriceGroupRepository { get; set; }

        [Mandatory]
        public IRepository<ProductPrice> ProductPriceRepository { get; set; }

        public RavenProductIndexer(IRepository ravenDbRepository, ILanguageService languageService, Content.IImageService imageService,
            IList<IPropertyValueConverter> propertyValueConverters)
        {
            _ravenDbRepository = ravenDbRepository;
            _languageService = languageService;
            _imageService = imageService;
            _propertyValueConverters = propertyValueConverters;
        }

        public virtual void Index(Product subjects)
        {
            Index(new List<Product> { subjects });
        }

        public virtual void Index(IEnumerable<Product> subjects)
        {
            var productDocuments = new List<Documents.Product>();
            var searchResults = new List<SearchRecord>();

            foreach (var product in subjects)
            {
                productDocuments.Add(MapProductToRavenProduct(product));
                searchResults.Add(MapProductsAndVariantsToSearchResults(product));

                // Only direct variants get their own search records; their document content is
                // built inside MapProductToRavenProduct.
                foreach (var variant in product.Variants)
                {
                    searchResults.Add(MapProductsAndVariantsToSearchResults(variant));
                }
            }

            _ravenDbRepository.SaveMany(searchResults);
            _ravenDbRepository.SaveMany(productDocuments);
        }

        public virtual void Deindex(Product subjects)
        {
            Deindex(new List<Product> { subjects });
        }

        public virtual void Deindex(IEnumerable<Product> subjects)
        {
            var productIds = subjects.Select(x => string.Format("products/{0}", x.ProductId)).ToList();
            // A product and each of its variants contribute one search record id, matching the
            // records Index saved.
            var searchResultIds = subjects.SelectMany(x => new[] { x }.Concat(x.Variants)).Select(x => string.Format("searchRecords/{0}", x.Guid)).ToList();

            _ravenDbRepository.Delete<Product>(productIds);
            _ravenDbRepository.Delete<SearchRecord>(searchResultIds);
        }

        protected virtual SearchRecord MapProductsAndVariantsToSearchResults(Product product)
        {
            var searchResult = new SearchRecord
            {
                Id = product.Guid,
                ItemId = product.Id,
                Name = product.Sku + " - " + product.Name,
                Icon = "tag_green.png"
            };
            searchResult.ItemTypes.Add(product.IsVariant ? "productVariant" : "product");
            // For example, a product with two variants and no VariantSku is tagged only "product",
            // while each of its variants that has a VariantSku also gets "sellableProduct".
            if (IsSellable(product))
            {
                searchResult.ItemTypes.Add("sellableProduct");
            }
            return searchResult;
        }

        protected virtual bool IsSellable(Product product)
        {
            // Sellable products are either all variants, or a product with no variant sku and not variants.
            return !String.IsNullOrWhiteSpace(product.VariantSku) || !product.Variants.Any();
        }

        protected virtual Documents.Product MapProductToRavenProduct(Product product)
        {
            // GetImage is called for both media ids and its Url is read directly; Rating defaults
            // to 0 when unset, and the definition reference needs ProductDefinition to be set.
            var productDocument = new Documents.Product
            {
                PrimaryImageUrl = _imageService.GetImage(product.PrimaryImageMediaId).Url,
                ThumbnailImageUrl = _imageService.GetImage(product.ThumbnailImageMediaId).Url,
                AllowOrdering = product.AllowOrdering,
                CreatedBy = product.CreatedBy,
                CreatedOn = product.CreatedOn,
                DisplayOnSite = product.DisplayOnSite,
                Id = product.ProductId,
                Guid = product.Guid,
                ModifiedBy = product.ModifiedBy,
                ModifiedOn = product.ModifiedOn,
                Name = product.Name,
                Rating = product.Rating ?? 0,
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                Weight = product.Weight,
                ProductDefinition = "definitions/" + product.ProductDefinition.Guid
            };

            foreach (var variant in product.Variants)
            {
                // Variants are mapped by this same method, so each one also runs the property,
                // description and price lookups below.
                productDocument.Variants.Add(MapProductToRavenProduct(variant));
            }

            foreach (var productRelation in product.ProductRelations)
            {
                productDocument.RelatedProductIds.Add(productRelation.RelatedProduct.ProductId.ToString());
            }

            // Group invariant and multi-lang properties together
            var properties = product.GetProperties();
            // Multilingual properties are grouped by culture code, and a blank culture code falls
            // under the invariant culture key.
            var multilingualProperties = properties.Where(x => x.GetDefinitionField().Multilingual).GroupBy(x => x.CultureCode);

            foreach (var multilingualProperty in multilingualProperties)
            {
                var key = !string.IsNullOrWhiteSpace(multilingualProperty.Key) ? multilingualProperty.Key : Constants.Search.InvariantCulture;
                foreach (var property in multilingualProperty)
                {
                    productDocument.Properties.AddProperty(key, property.GetDefinitionField().Name, ConvertValue(property));
                }
            }

            // Non-multilingual properties sit at the top level of Properties, keyed by field name,
            // beside the per-culture entries.
            var invariantProperties = properties.Where(x => !x.GetDefinitionField().Multilingual);

            foreach (var invariantProperty in invariantProperties)
            {
                var key = invariantProperty.GetDefinitionField().Name;
                var value = ConvertValue(invariantProperty);
                productDocument.Properties.AddProperty(key, value);
            }

            foreach (var language in _languageService.GetAllLanguages())
            {
                // SingleOrDefault throws if the product has more than one description for the same
                // culture; a culture with no description is skipped.
                var productDescription = product.ProductDescriptions.SingleOrDefault(x => x.CultureCode == language.CultureCode);
                if (productDescription != null)
                {
                    var key = !string.IsNullOrWhiteSpace(language.CultureCode) ? language.CultureCode : Constants.Search.InvariantCulture;

                    // The culture entry is created if it does not exist yet, before the three
                    // description values are added to it.
                    if (!productDocument.Properties.ContainsKey(key))
                    {
                        productDocument.Properties.Add(key, new Dictionary<string, object>());
                    }
                    productDocument.Properties.AddProperty(key, "DisplayName", productDescription.DisplayName);
                    productDocument.Properties.AddProperty(key, "ShortDescription", productDescription.ShortDescription);
                    productDocument.Properties.AddProperty(key, "LongDescription", productDescription.LongDescription);
                }
            }

            // Deleted price groups are left out, and only this product's prices with a minimum
            // quantity of 1 count, so prices for other minimum quantities do not appear.
            var priceGroups = PriceGroupRepository.Select(x => !x.Deleted).ToList();
            var productPrices = ProductPriceRepository.Select(x => x.MinimumQuantity == 1 && x.Product == product).ToList();

            foreach (var priceGroup in priceGroups)
            {
                // More than one qualifying price in the same group makes SingleOrDefault throw; a
                // group with no price is left out of Prices.
                var productPrice = productPrices.SingleOrDefault(x => x.Price.PriceGroup == priceGroup);
                if (productPrice != null && productPrice.Price != null)
                {
                    productDocument.Prices.Add(priceGroup.Name, productPrice.Price.Amount);
                }
            }

            // Category ids come from GetCategories and replace whatever list the document held.
            productDocument.CategoryIds = product.GetCategories().Select(x => x.CategoryId).ToList();
            return productDocument;
        }

        protected virtual object ConvertValue(EntitiesV2.Definitions.IProperty property)
        {
            // Falls back to a new DefaultPropertyValueConverter when no injected converter
            // supports the property.
            return (_propertyValueConverters.FirstOrDefault(x => x.Supports(property)) ?? new DefaultPropertyValueConverter()).Convert(property);
        }
    }
}
