/*
 * Returns one page of products related to a given category, plus the total count of such products,
 * as flat items. The query is cacheable in the catalog cache region, ordered by Sort, counted
 * through a future, then paged and projected. Localized texts are included only when the user can
 * access the culture. After the page is read, the image service fills in name and URL for each
 * item's primary and thumbnail images. Sort orders by a mapped Product property, a price group's
 * unit price or a custom product property, depending on what the sort key names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductsBuiltInPropertiesQuery : NHibernateQueryBase<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }
        [Mandatory]
        public IImageService ImageService { get; set; }

        public override ProductsBuiltInPropertiesQueryResult Execute(ProductsBuiltInPropertiesQueryArgs args)
        {
            var session = SessionProvider.GetSession();
            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;
            var query = session.Query<Product>().WithOptions(queryOptions => queryOptions.SetCacheable(true).SetCacheRegion(cacheRegion)).Where(product => product.CategoryProductRelations.Any(categoryProductRelation => categoryProductRelation.Category.Guid == args.CategoryGuid));
            // Sorting happens before the count future and the paging, so the pages follow the
            // requested order; ordering does not change the count.
            query = Sort(query, args.Sort);

            // The count is a future over the whole filtered query, not the page. NHibernate defers
            // it and can batch it with the page query, and its value is read only after the items
            // are enumerated.
            var countQuery = query.ToFutureValue(x => x.Count());

            // Evaluated once in memory, so the projection sees a constant; when it is false, the
            // three description fields are null.
            var hasAccessToLanguage = SecurityService.UserCanAccess(args.CultureCode);

            // With StartAtIndex 10 and Limit 20 this skips 8 rows and takes up to 22, rows 8 to
            // 29, so the two extra rows lie before StartAtIndex. SortOrder and ParentCategoryId
            // are taken from the product's relation to the requested category.
            var productItems = query
                .Skip(args.StartAtIndex - 2)
                .Take(args.Limit + 2)
                .Select(product => new ProductsBuiltInPropertiesQueryResult.Item
                {
                    CreatedBy = product.CreatedBy,
                    CreatedOn = product.CreatedOn,
                    ModifiedBy = product.ModifiedBy,
                    ModifiedOn = product.ModifiedOn,
                    DisplayName = hasAccessToLanguage
                        ? product.ProductDescriptions
                              .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                              .Select(productDescription => productDescription.DisplayName)
                              .FirstOrDefault()
                        : null,
                    LongDescription = hasAccessToLanguage
                        ? product.ProductDescriptions
                            .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                            .Select(productDescription => productDescription.LongDescription)
                            .FirstOrDefault()
                        : null,
                    ShortDescription = hasAccessToLanguage
                        ? product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == args.CultureCode)
                            .Select(productDescription => productDescription.ShortDescription)
                            .FirstOrDefault()
                        : null,
                    DisplayOnWebsite = product.DisplayOnSite,
                    Name = product.Name,
                    Guid = product.Guid,
                    Sku = product.Sku,
                    VariantSku = product.VariantSku,
                    SortOrder = product.CategoryProductRelations.Where(categoryProductRelation => categoryProductRelation.Category.Guid == args.CategoryGuid).Select(categoryProductRelation => categoryProductRelation.SortOrder).FirstOrDefault(),
                    PrimaryImageId = product.PrimaryImageMediaId,
                    ThumbnailImageId = product.ThumbnailImageMediaId,
                    Definition = new ProductsBuiltInPropertiesQueryResult.Definition
                    {
                        Guid = product.ProductDefinition.Guid,
                        Name = product.ProductDefinition.Name
                    },
                    ProductId = product.ProductId,
                    ParentCategoryId = product.CategoryProductRelations      
                        .Where(categoryProductRelation => categoryProductRelation.Category.Guid == args.CategoryGuid)              
                        .Select(categoryProductRelation => categoryProductRelation.Category.CategoryId)
                        .FirstOrDefault()
                });          
            var model = new ProductsBuiltInPropertiesQueryResult();

            // Enumerating here runs the paged query. Each item then costs two image service calls,
            // so a page of 22 items makes 44 lookups.
            foreach(var item in productItems)
            {
                var primaryImage = ImageService.GetImage(item.PrimaryImageId);
                item.PrimaryImageName = primaryImage.Name;
                item.PrimaryImageUrl = primaryImage.Url;

                var thumbnailImage = ImageService.GetImage(item.ThumbnailImageId);
                item.ThumbnailImageName = thumbnailImage.Name;
                item.ThumbnailImageUrl = thumbnailImage.Url;

                model.Items.Add(item);
            }
            // Read after the page is enumerated, giving the count of all matching products
            // regardless of paging.
            model.TotalCount = countQuery.Value;

            return model;
        }

        /// <summary>
        /// Interprets a sort key, optionally prefixed with "-" for descending, against three
        /// sources in turn: mapped Product properties, then price group names, then product
        /// definition field names. A null or empty key leaves the query as given. Being virtual,
        /// the method can be overridden to change the ordering.
        /// </summary>
        protected virtual IQueryable<Product> Sort(IQueryable<Product> query, string sort)
        {
            if (string.IsNullOrEmpty(sort))
            {
                return query;
            }
            
            // For example, "-Name" yields the column name "Name" and a descending order.
            var columnName = sort.StartsWith("-") ? sort.Remove(0, 1) : sort;
            // The match against the mapped property names of Product is case-insensitive, using
            // ToLower on both sides.
            var isBuiltInColumnName =
                SessionProvider.GetSession()
                    .SessionFactory.GetClassMetadata(typeof(Product))
                    .PropertyNames.Any(propertyName => propertyName.ToLower().Equals(columnName.ToLower()));

            if (isBuiltInColumnName)
            {
                // The original key, with its "-" prefix, is passed to ApplySort rather than the
                // stripped column name.
                query = query.ApplySort(sort);
                return query;
            }

            // One database round trip checks whether any stored price belongs to a price group
            // with that name, compared case-insensitively.
            var isProductPricing = SessionProvider.GetSession()
                .Query<ProductPrice>()
                .WithOptions(queryOptions => queryOptions.SetCacheable(true))
                .Any(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()));           

            if (isProductPricing)
            {
                // Descending orders by the amount of the price for that group with minimum
                // quantity 1, taking the first when a product has several.
                if (sort.StartsWith("-"))
                {
                    query = query.OrderByDescending(product => product.ProductPrices
                        .Where(productPrice =>
                            productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower())
                            && productPrice.MinimumQuantity == 1)
                        .Select(productPrice => productPrice.Price.Amount)
                        .FirstOrDefault());
                }
                else
                {
                    // Ascending first puts products that have such a price ahead of those without,
                    // since true sorts before false in a descending order, and only then orders by
                    // amount.
                    query = query.OrderByDescending(product => product.ProductPrices.Any(productPrice =>
                                productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) &&
                                productPrice.MinimumQuantity == 1))
                            .ThenBy(product => product.ProductPrices
                                .Where(productPrice =>                            
                                    productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower())
                                    && productPrice.MinimumQuantity == 1)
                                .Select(productPrice => productPrice.Price.Amount)
                                .FirstOrDefault());
                }
                return query;
            }

            // Any other key is treated as a product definition field name, matched with plain
            // equality rather than lowercased, and products are ordered by the stored property
            // value.
            if (sort.StartsWith("-"))
            {
                query = query.OrderByDescending(product =>
                    product.ProductProperties
                        .Where(property => property.ProductDefinitionField.Name == columnName)
                        .Select(property => property.Value)
                        .FirstOrDefault()
                );
            }
            else
            {
                // As with prices, ascending order puts products whose definition has the field
                // first, then sorts them by value.
                query = query.OrderByDescending(product =>
                        product.ProductDefinition.ProductDefinitionFields
                        .Any(productDefinitionField => productDefinitionField.Name == columnName))
                    .ThenBy(product =>
                    product.ProductProperties
                        .Where(property => property.ProductDefinitionField.Name == columnName)
                        .Select(property => property.Value)
                        .FirstOrDefault()
                );
            }

            return query;
        }
    }
}
