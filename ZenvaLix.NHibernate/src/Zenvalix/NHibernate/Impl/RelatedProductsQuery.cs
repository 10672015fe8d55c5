/*
 * Loads one page of the products related to a given product, with optional filtering by related
 * product guids, a caller-chosen sort, culture descriptions gated by a language permission, and
 * image names and URLs from the image service. Execute builds a cached query over product
 * relations, registers a count future, then filters, sorts, pages and projects it. Sort sends each
 * kind of sort column to its own helper.
 */
using NHibernate.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using Constants = ZenvaLix.Constants;
using EntityProduct = ZenvaLix.EntitiesV2.Product;
using EntityProductPrice = ZenvaLix.EntitiesV2.ProductPrice;
using EntityProductRelation = ZenvaLix.EntitiesV2.ProductRelation;
using EntityProductRelationType = ZenvaLix.EntitiesV2.ProductRelationType;

namespace ZenvaLix.NHibernate.Impl
{
    public class RelatedProductsQuery : NHibernateQueryBase<RelatedProductsQueryArgs, RelatedProductsQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }
        [Mandatory]
        public Content.IImageService ImageService { get; set; }

        public override RelatedProductsQueryResult Execute(RelatedProductsQueryArgs args)
        {
            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;

            // Results are cached in the catalog cache region, so repeated calls with the same
            // arguments can be answered without the database.
            var baseQuery = SessionProvider.GetSession().Query<EntityProductRelation>().WithOptions(queryOptions => queryOptions.SetCacheable(true).SetCacheRegion(cacheRegion));

            var query = baseQuery.Where(y => y.Product.Guid == args.ProductGuid);

            // The count future is taken before the guid filter and paging, so TotalCount covers
            // every relation of the product. With 12 relations, 3 requested guids and Limit 2, at
            // most 2 items come back, yet TotalCount is 12.
            var futureQuery = query.ToFutureValue(x => x.Count());

            if (args.RelatedProductGuids.Any())
            {
                query = query.Where(relation => args.RelatedProductGuids.Contains(relation.RelatedProduct.Guid));
            }

            query = Sort(query, args.Sort);

            // The permission is checked once, outside the query; when it is false, the three
            // description fields are null for every item.
            var hasAccessToLanguage = SecurityService.HasLanguagePermission(args.CultureCode);

            // Each description takes the first ProductDescription whose CultureCode equals
            // args.CultureCode, so a product with no description in that culture gets null.
            // RelationType comes from the relation; every other field comes from the related
            // product.
            var entities = query.Skip(args.StartAtIndex).Take(args.Limit).Select(relation => new RelatedProductsQueryResult.Item
            {
                CreatedBy = relation.RelatedProduct.CreatedBy,
                CreatedOn = relation.RelatedProduct.CreatedOn,
                ModifiedBy = relation.RelatedProduct.ModifiedBy,
                ModifiedOn = relation.RelatedProduct.ModifiedOn,
                DisplayName = hasAccessToLanguage
                ? relation.RelatedProduct.ProductDescriptions
                    .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                    .Select(productDescription => productDescription.DisplayName)
                    .FirstOrDefault()
                : null,
                LongDescription = hasAccessToLanguage
                ? relation.RelatedProduct.ProductDescriptions
                    .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                    .Select(productDescription => productDescription.LongDescription)
                    .FirstOrDefault()
                : null,
                ShortDescription = hasAccessToLanguage
                ? relation.RelatedProduct.ProductDescriptions
                    .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                    .Select(productDescription => productDescription.ShortDescription)
                    .FirstOrDefault()
                : null,
                DisplayOnWebsite = relation.RelatedProduct.DisplayOnSite,
                Name = relation.RelatedProduct.Name,
                Guid = relation.RelatedProduct.Guid,
                Sku = relation.RelatedProduct.Sku,
                VariantSku = relation.RelatedProduct.VariantSku,
                PrimaryImageId = relation.RelatedProduct.PrimaryImageMediaId,
                ThumbnailImageId = relation.RelatedProduct.ThumbnailImageMediaId,
                Definition = new RelatedProductsQueryResult.Definition
                {
                    Guid = relation.RelatedProduct.ProductDefinition.Guid,
                    Name = relation.RelatedProduct.ProductDefinition.Name
                },
                ProductId = relation.RelatedProduct.ProductId,
                RelationType = relation.ProductRelationType
            });

            var result = new RelatedProductsQueryResult();
            // Enumerating here runs the batched futures, and each item then makes two image
            // lookups, so one page costs 2 × Limit image calls at most.
            foreach (var relatedProduct in entities)
            {
                // Image fields are filled on the projected item in memory, after the query,
                // because they come from the image service rather than the database.
                var primaryImage = ImageService.GetImage(relatedProduct.PrimaryImageId);
                relatedProduct.PrimaryImageName = primaryImage.Name;
                relatedProduct.PrimaryImageUrl = primaryImage.Url;
                var thumbnailImage = ImageService.GetImage(relatedProduct.ThumbnailImageId);
                relatedProduct.ThumbnailImageName = thumbnailImage.Name;
                relatedProduct.ThumbnailImageUrl = thumbnailImage.Url;
                result.Items.Add(relatedProduct);
            }

            result.TotalCount = futureQuery.Value;

            return result;
        }

        /// <summary>
        /// Tests the column in a fixed order: dotted path, mapped Product property, price group
        /// name, the literal definition, then a definition field. A null or empty sort leaves the
        /// query unordered. The first match wins, so a price group named like a Product property
        /// never gives a price sort.
        /// </summary>
        protected virtual IQueryable<EntityProductRelation> Sort(IQueryable<EntityProductRelation> query, string sort)
        {
            if (string.IsNullOrEmpty(sort))
            {
                return query;
            }

            // A leading minus means descending: "-sku" gives sortedDescending true and columnName
            // "sku".
            var sortedDescending = sort.StartsWith("-");

            var columnName = sortedDescending ? sort.Remove(0, 1) : sort;

            // Dotted names pass on the original sort string, minus sign included.
            if (columnName.Contains('.')) return SortByProductRelationTypeProperty(query, sort, columnName);

            // Property names are compared ignoring case, so "NAME" matches Name, but the caller's
            // casing is what reaches ApplySort.
            if (SessionProvider.GetSession().SessionFactory.GetClassMetadata(typeof(EntityProduct)).PropertyNames.Any(propertyName => propertyName.ToLower().Equals(columnName.ToLower())))
            {
                return SortByProductProperty(query, sortedDescending, columnName);
            }

            var priceGroups = SessionProvider.GetSession().Query<EntityProductPrice>().WithOptions(queryOptions => queryOptions.SetCacheable(true));

            // This Any runs a database query over ProductPrice rows; a column equal to any price
            // group name, ignoring case, becomes a price sort.
            if (priceGroups.Any(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower())))
            {
                return SortByPrice(query, columnName, sortedDescending); 
            }
            
            // Unlike the checks above, this comparison is case-sensitive, so only the lowercase
            // "definition" selects it.
            if (columnName == "definition")
            {
                return SortByDefinitionName(query, sortedDescending);
            }

            return SortByRelatedProductDynamicProperty(query, sortedDescending, columnName);
        }

        /// <summary>
        /// Sorts by the first value of the related product's property whose definition field has
        /// the given name.
        /// </summary>
        private IQueryable<EntityProductRelation> SortByRelatedProductDynamicProperty(IQueryable<EntityProductRelation> query, bool isSortedDescending, string columnName)
        {
            if(isSortedDescending)
            {
                query = query.OrderByDescending(relation => relation.RelatedProduct.ProductProperties.Where(property => property.ProductDefinitionField.Name == columnName).Select(property => property.Value).FirstOrDefault());
                return query;
            }

            // Ascending order first puts products whose definition has the field ahead of those
            // without it, since true sorts before false under OrderByDescending, then orders by
            // value. The descending branch has no such split.
            query = query.OrderByDescending(relation => relation.RelatedProduct.ProductDefinition.ProductDefinitionFields.Any(productDefinitionField => productDefinitionField.Name == columnName)).ThenBy(relation => relation.RelatedProduct.ProductProperties.Where(property => property.ProductDefinitionField.Name == columnName).Select(property => property.Value).FirstOrDefault());
            return query;
        }

        protected virtual IQueryable<EntityProductRelation> SortByDefinitionName(IQueryable<EntityProductRelation> query, bool isSortedDescending)
        {
            if (isSortedDescending) {
                query = query.OrderByDescending(relation => relation.RelatedProduct.ProductDefinition.Name);
                return query;
            }

            query = query.OrderBy(relation => relation.RelatedProduct.ProductDefinition.Name);
            return query;
        }

        /// <summary>
        /// Sorts by the product's price amount in the named group at minimum quantity 1. As with
        /// dynamic properties, the ascending branch first puts products having such a price ahead
        /// of the rest.
        /// </summary>
        protected virtual IQueryable<EntityProductRelation> SortByPrice(IQueryable<EntityProductRelation> query, string columnName, bool isSortedDescending)
        {
            if(isSortedDescending)
            {
                query = query.OrderByDescending(relation => relation.RelatedProduct.ProductPrices.Where(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) && productPrice.MinimumQuantity == 1).Select(productPrice => productPrice.Price.Amount).FirstOrDefault());
                return query;
            }

            query = query.OrderByDescending(relation => relation.RelatedProduct.ProductPrices.Any(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) && productPrice.MinimumQuantity == 1)).ThenBy(relation => relation.RelatedProduct.ProductPrices.Where(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) && productPrice.MinimumQuantity == 1).Select(productPrice => productPrice.Price.Amount).FirstOrDefault());
            return query;
        }

        protected virtual IQueryable<EntityProductRelation> SortByProductProperty(IQueryable<EntityProductRelation> query, bool isSortedDescending, string columnName)
        {
            // The path is prefixed with RelatedProduct because the query runs over relations.
            query = isSortedDescending ? query.ApplySort("-RelatedProduct." + columnName) : query.ApplySort("RelatedProduct." + columnName);
            return query;
        }

        protected virtual IQueryable<EntityProductRelation> SortByProductRelationTypeProperty(IQueryable<EntityProductRelation> query, string sort, string columnName)
        {
            // Only the segment after the last dot is checked against ProductRelationType's mapped
            // properties, ignoring case. For "-RelationType.Name" this checks Name, then sorts
            // with the whole original string.
            var property = columnName.Substring(columnName.LastIndexOf('.') + 1);
            if(SessionProvider.GetSession().SessionFactory.GetClassMetadata(typeof(EntityProductRelationType)).PropertyNames.Any(propertyName => propertyName.ToLower().Equals(property.ToLower())))
            {
                query = query.ApplySort(sort);
                return query;
            }

            // An unknown relation type property leaves the query unsorted instead of failing.
            return query;
        }
    }
}
