/*
 * Reads products and their dynamic properties through QueryBuilder and turns the results into
 * catalog models, using a new ProductQueryResultMapper on each call. Methods that take a culture
 * first call SecurityService.HasLanguagePermission and throw UnauthorizedException with
 * MISSING_LANGUAGE if it fails. Lookups that find nothing throw instead of returning null:
 * NoAssociatedEntityFoundException for SKU lookups and NotFoundException for the Guid lookup.
 * LocalizationContext is used only to supply a culture when GetDynamicPropertiesByGuids receives
 * none.
 */
using System;
using System.Globalization;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.NHibernate.Extensions;
using ZenvaLix.NHibernate.Impl.Mappers;
using ZenvaLix.NHibernate.Impl.QueryBuilder;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Marketing.Models;
using ZenvaLix.Extensions;

namespace ZenvaLix.NHibernate.Impl.Services {
    public class ProductService : IProductService {

        private const string MISSING_LANGUAGE = "Missing language permissions";

        #region Properties
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public NHibernate.Impl.QueryBuilder.IQueryBuilder QueryBuilder { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// guid holds the Guids of the products whose properties are wanted.
        /// </summary>
        public virtual DynamicPropertyBase[] GetDynamicPropertiesByGuids(Guid[] guid, CultureInfo cultureInfo = null) {

            if (cultureInfo == null) {
                cultureInfo = LocalizationContext.CurrentCulture;
            }

            // Permission is checked on the two-letter language only, so en-GB and en-US both check
            // "en".
            if (!SecurityService.HasLanguagePermission(cultureInfo.TwoLetterISOLanguageName)) {
                throw new UnauthorizedException(MISSING_LANGUAGE);
            }

            // ToFuture defers both queries, and NHibernate sends them together when the first
            // future is enumerated. For that reason both are declared before either is read.
            IFutureEnumerable<ProductProperty> productPropertiesNonMultilingual = QueryBuilder.GetQuery<ProductProperty>()
                .WithProductGuids(guid)
                .ToFuture();

            // Multilingual values are filtered by the culture as well as by the product Guids.
            IFutureEnumerable<ProductDescriptionProperty> productPropertiesMultilingual = QueryBuilder.GetQuery<ProductDescription>()
                .WithProductGuids(cultureInfo, guid)
                .ToFuture();

            var _queryResultMapper = new ProductQueryResultMapper();

            var productDynamicProperty = _queryResultMapper.MapDynamicProperties(productPropertiesNonMultilingual).ToList();
            var productDescriptionDynamicProperty = _queryResultMapper.MapDynamicPropertiesMultiLingual(productPropertiesMultilingual).ToList();
            // Union also drops entries that are equal under the element type's equality, so a
            // property present in both lists appears once.
            var productNonMultilingualAndMultilingualProperties = productDynamicProperty.Union(productDescriptionDynamicProperty);

            return _queryResultMapper.MapDynamicPropertiesResult(productNonMultilingualAndMultilingualProperties).ToArray();
        }

        public virtual ProductBase GetProductBaseBySku(string sku, string variantSku, CultureInfo cultureInfo = null, Guid? categoryGuid = null) {

            // Only sku is required. variantSku is matched exactly as passed, and cultureInfo and
            // categoryGuid go to the mapper unchanged, even when null.
            if (sku == null) throw new ArgumentNullException("sku");

            var product = QueryBuilder.GetQuery<Product>().FirstOrDefault(pro => pro.Sku == sku && pro.VariantSku == variantSku);

            if (product == null)
                throw new NoAssociatedEntityFoundException();

            var _queryResultMapper = new ProductQueryResultMapper();
            return _queryResultMapper.MapToProductBase(product, cultureInfo, categoryGuid);
        }

        public virtual PaginateResult<ProductBase> GetProductBasesBySkus(System.Collections.Generic.IEnumerable<(string sku, string variantSku)> skuTuple, GetProductsForTargetRequest request) {

            // A single null sku rejects the whole call. skuTuple is enumerated here and again by
            // ToArray below.
            if(skuTuple.Any(x => x.sku == null)) throw new ArgumentNullException("skuTuple");

            if(!SecurityService.HasLanguagePermission(request.CultureCode)) {
                throw new UnauthorizedException(MISSING_LANGUAGE);
            }

            var _queryResultMapper = new ProductQueryResultMapper();

            var products = QueryBuilder.GetQuery<Product>().WithSkus(skuTuple.ToArray()).Paginate(request.StartAtIndex, request.Limit);

            // An empty page throws instead of returning an empty result, so a StartAtIndex past
            // the last match also fails.
            if(products.Items == null || !products.Items.Any())
                throw new NoAssociatedEntityFoundException();

            // new CultureInfo throws if request.CultureCode is not a culture name that .NET knows.
            var productBases = _queryResultMapper.MapToProductBase(products.Items, new CultureInfo(request.CultureCode), request.CategoryGuid);

            return new PaginateResult<ProductBase> { TotalCount = products.TotalCount, Items = productBases };
        }

        public virtual Product GetProductByGuid(Guid guid) {

            // Returns the entity itself, not a mapped model.
            var product = QueryBuilder.GetQuery<Product>().FirstOrDefault(pro => pro.Guid == guid);
            if (product == null)
                throw new NotFoundException($"Product with guid {guid} not found");

            return product;
        }
        #endregion
    }
}
