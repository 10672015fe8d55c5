/*
 * Supplies product order-line options for promotion targets and for discount awards, with labels
 * in a given culture. Both public methods first check the caller's language permission through
 * SecurityService and throw UnauthorizedException if it is missing. Products are matched to stored
 * SKUs through the composite key "Sku|VariantSku", where a missing variant becomes an empty
 * string. GetOrderLineOptions takes its SKUs from the promotion's ProductTargets and returns a
 * page of results. GetSelectedOrderLineOptions joins a discount's order-line awards to products
 * and adds the Any marker for awards with an empty Sku.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using NHibernate.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Marketing.Impl;
using ZenvaLix.Marketing.Models;
using ZenvaLix.NHibernate.Impl.QueryBuilder;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl.Services
{
    public class OrderLineService : IOrderLineService
    {
        private const string INVALID_REQUEST = "The request cannot be null: {0}";
        private const string MISSING_LANGUAGE_PERMISSIONS = "Missing language permissions";

        [Mandatory]
        public IQueryBuilder QueryBuilder { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public virtual PaginateResult<ProductOrderLine> GetOrderLineOptions(GetOrderLineOptionsForTargetRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(string.Format(INVALID_REQUEST, nameof(GetOrderLineOptionsForTargetRequest)));

            if(!SecurityService.HasLanguagePermission(request.Culture.TwoLetterISOLanguageName))
            {
                throw new UnauthorizedException(MISSING_LANGUAGE_PERMISSIONS);
            }
            // Builds keys in the same shape as the product side below. For example, ("ABC","RED")
            // becomes "ABC|RED", and ("ABC","") or a null variant becomes "ABC|", which matches a
            // product whose VariantSku is null.
            var skus = GetParsedProductTargetSkus(request.PromotionGuid).Select(sku => $"{sku.sku}|{sku.variantSku}");

            var products = QueryBuilder.GetQuery<Product>(false)
                .Where(p => skus.Contains(p.Sku + "|" + (p.VariantSku ?? "")));

            // The search ignores case and matches on Sku, VariantSku, or any description's display
            // name in any culture.
            if (!string.IsNullOrWhiteSpace(request.SearchTerm))
            {
                var lowerSearchTerm = request.SearchTerm.ToLowerInvariant();

                products = products.Where(p => p.Sku.ToLowerInvariant().Contains(lowerSearchTerm)
                    || p.VariantSku.ToLowerInvariant().Contains(lowerSearchTerm)
                    || p.ProductDescriptions.Any(pd => pd.DisplayName.ToLowerInvariant().Contains(lowerSearchTerm)));
            }

            // Sorting by Sku before paging keeps page contents consistent between calls.
            var paginatedProducts = products.OrderBy(p => p.Sku).Paginate(request.StartAtIndex, request.Limit);

            var results = paginatedProducts.Items.Select(p =>
                new ProductOrderLine
                {
                    Guid = p.Guid,
                    Sku = p.Sku,
                    VariantSku = p.VariantSku ?? string.Empty,
                    Label = GetWellFormattedLabel(p, request.Culture),
                    Name = p.DisplayName(request.Culture)
                })
                .ToArray();

            return new PaginateResult<ProductOrderLine> { Items = results, TotalCount = paginatedProducts.TotalCount };
        }

        public virtual IReadOnlyCollection<ProductOrderLine> GetSelectedOrderLineOptions(GetSelectedOrderLineOptionsForTargetRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(string.Format(INVALID_REQUEST, nameof(GetSelectedOrderLineOptionsForTargetRequest)));

            if(!SecurityService.HasLanguagePermission(request.CultureCode?.TwoLetterISOLanguageName))
            {
                throw new UnauthorizedException(MISSING_LANGUAGE_PERMISSIONS);
            }
            // This discount query is the shared base for the two future queries below.
            var discounts = QueryBuilder.GetQuery<DiscountSpecificOrderLineAward>(false).Where(discount => discount.Guid == request.DiscountGuid);

            // Awards with a non-empty Sku are joined to products on the composite key. ToFuture
            // defers the query so that NHibernate can send it together with the other future
            // query.
            var discountedProducts = discounts
                .Where(orderLine => orderLine.Sku != null && orderLine.Sku != "")
                                         .Join(inner: QueryBuilder.GetQuery<Product>(false),
                                               outerKeySelector: orderLine => orderLine.Sku + "|" + (orderLine.VariantSku ?? ""),
                                               innerKeySelector: product => product.Sku + "|" + (product.VariantSku ?? ""),
                                               resultSelector: (orderLine, product) => product)
                                         .ToFuture();

            // Awards whose Sku is exactly empty stand for every product and each becomes the
            // DiscountSpecificOrderLineService.Any entry. Awards with a null Sku appear in neither
            // list.
            var discountedAll = discounts.Where(orderLine => orderLine.Sku == string.Empty).ToFuture()
                                        .Select(_ => DiscountSpecificOrderLineService.Any);

            // Matched products come first and the Any entries follow. ToArray enumerates the
            // futures, which is when the queries actually run.
            return discountedProducts.Select(product => new ProductOrderLine
            {
                Guid = product.Guid,
                Sku = product.Sku,
                VariantSku = product.VariantSku ?? string.Empty,
                Label = GetWellFormattedLabel(product, request.CultureCode),
                Name = product.DisplayName(request.CultureCode)
            })
                .Concat(discountedAll)
                .ToArray();
        }

        /// <summary>
        /// The Skus strings are loaded with ToArray first, so each one is split into (sku,
        /// variantSku) pairs in memory by the marketing helper.
        /// </summary>
        private IEnumerable<(string sku, string variantSku)> GetParsedProductTargetSkus(Guid promotionGuid) =>
        QueryBuilder.GetQuery<ProductTarget>(false)
            .Where(p => p.CampaignItem.Guid == promotionGuid).Select(productTarget => productTarget.Skus).ToArray()
            .SelectMany(Marketing.Helpers.MarketingHelper.SplitProductsAndVariantsSkus);

        /// <summary>
        /// For Sku "ABC", VariantSku "RED" and display name "Shirt", the label is "ABC - RED -
        /// Shirt". A null or whitespace-only variant drops that part, giving "ABC - Shirt".
        /// </summary>
        private static string GetWellFormattedLabel(Product product, System.Globalization.CultureInfo culture)
        {
            if (!string.IsNullOrWhiteSpace(product.VariantSku))
            {
                return product.Sku + " - " + product.VariantSku + " - " + product.DisplayName(culture);
            }

            return product.Sku + " - " + product.DisplayName(culture);
        }
    }
}
