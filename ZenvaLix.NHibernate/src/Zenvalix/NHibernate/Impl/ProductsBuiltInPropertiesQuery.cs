/*
 * Builds one page of products with their built-in fields, localized descriptions and image
 * details, plus the total number of matching products. Execute stacks filters onto one cacheable
 * NHibernate LINQ query in a fixed order: catalog filter, FindProducts, variant and search
 * filters, then Sort. A future count is registered from that sorted query before paging, and the
 * page is projected into ProductBase rows. Each row is then filled in by MapMediaProperties, which
 * calls ImageService.
 */
using NHibernate.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductsBuiltInPropertiesQuery : NHibernateQueryBase<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>
    {
        /// <summary>
        /// Injected properties that must be set before Execute runs: SecurityService decides
        /// whether localized descriptions are returned, and ImageService supplies image names and
        /// urls.
        /// </summary>
        [Mandatory]
        public ISecurityService SecurityService { get; set; }
        [Mandatory]
        public IImageService ImageService { get; set; }
        [Mandatory]
        public IPathService PathService { get; set; }

        public override ProductsBuiltInPropertiesQueryResult Execute(ProductsBuiltInPropertiesQueryArgs args)
        {
            string cacheRegion = Constants.Cache.Regions.CatalogFoundation;

            // Every later filter, the sort and the count build on this query, so all of them use
            // the catalog foundation cache region.
            IQueryable<Product> productQuery = SessionProvider.GetSession().Query<Product>().WithOptions(x => x.SetCacheable(true).SetCacheRegion(cacheRegion));

            // A null list skips this filter. An empty list leaves only products with no category
            // relations, because both Contains checks are then false.
            if (args.ProductCatalogGuids != null)
            {
                // We will find products that will also match if there aren't any relation in categories, but have parents with these categories.
                // Returns: A products, where product isn't a part of any categories or product catalogs. A products that are relates to categories in product catalogs. Product variants where parent are releated to a product catalog.

                productQuery = productQuery.Where(x => x.CategoryProductRelations.Any(y => args.ProductCatalogGuids.Contains(y.Category.ProductCatalog.Guid)) || !x.CategoryProductRelations.Any() || x.ParentProduct.CategoryProductRelations.Any(y => args.ProductCatalogGuids.Contains(y.Category.ProductCatalog.Guid))); 
            }

            // Category or parent filtering runs before the variant filter, so a ProductGuid search
            // still drops variants unless IncludeVariants is set.
            productQuery = FindProducts(productQuery, args);


            if (!args.IncludeVariants)
            {
                // Only rows with a null VariantSku are kept.
                productQuery = productQuery.Where(x => x.VariantSku == null);
            }

            if (!string.IsNullOrWhiteSpace(args.SearchTerm))
            {
                // Substring match on either Name or Sku. A null, empty or whitespace-only term
                // adds no filter.
                productQuery = productQuery.Where(x => x.Name.Contains(args.SearchTerm) || x.Sku.Contains(args.SearchTerm));
            }

            productQuery = Sort(productQuery, args.Sort);

            // The count is taken before Skip/Take, so TotalCount covers every filtered product,
            // not just this page. As a future, it can be sent to the database together with the
            // page query.
            var countQuery = productQuery.ToFutureValue(x => x.Count());

            // Checked once, outside the query. When it is false, the three description fields are
            // projected as null for every row.
            var hasAccessToLanguage = SecurityService.HasLanguagePermission(args.CultureCode);

            // For example, StartAtIndex 20 and Limit 10 return the 21st to 30th sorted products.
            // Descriptions come from the first description whose CultureCode matches. SortOrder
            // and ParentCategoryId are 0 when no CategoryGuid is given.
            var productQueryPaged = productQuery.Skip(args.StartAtIndex).Take(args.Limit).Select(product =>
            new ProductBase()
            {
                CreatedBy = product.CreatedBy,
                CreatedOn = product.CreatedOn,
                ModifiedBy = product.ModifiedBy,
                ModifiedOn = product.ModifiedOn,
                DisplayName = hasAccessToLanguage ? product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == args.CultureCode).Select(productDescription => productDescription.DisplayName).FirstOrDefault() : null,
                LongDescription = hasAccessToLanguage ? product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == args.CultureCode).Select(productDescription => productDescription.LongDescription).FirstOrDefault() : null,
                ShortDescription = hasAccessToLanguage ? product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == args.CultureCode).Select(productDescription => productDescription.ShortDescription).FirstOrDefault() : null,
                DisplayOnWebsite = product.DisplayOnSite,
                Name = product.Name,
                Guid = product.Guid,
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                SortOrder = args.CategoryGuid != null ? product.CategoryProductRelations.Where(categoryProductRelation => categoryProductRelation.Category.Guid == args.CategoryGuid).Select(categoryProductRelation => categoryProductRelation.SortOrder).FirstOrDefault() : 0,
                PrimaryImageId = product.PrimaryImageMediaId,
                ThumbnailImageId = product.ThumbnailImageMediaId,
                Definition = new SelectableField { Guid = product.ProductDefinition.Guid, Name = product.ProductDefinition.Name },
                ProductId = product.ProductId,
                ParentCategoryId = args.CategoryGuid != null ? product.CategoryProductRelations.Where(categoryProductRelation => categoryProductRelation.Category.Guid == args.CategoryGuid).Select(categoryProductRelation => categoryProductRelation.Category.CategoryId).FirstOrDefault() : 0
            }
        );


            ProductsBuiltInPropertiesQueryResult result = new ProductsBuiltInPropertiesQueryResult();

            // Enumerating runs the page query. Each product then costs two ImageService calls in
            // MapMediaProperties.
            foreach (var product in productQueryPaged)
            {
                MapMediaProperties(product);

                result.Items.Add(product);
            }

            // Read after the loop, when the future has already been loaded alongside the page.
            result.TotalCount = countQuery.Value;

            return result;
        }

        /// <summary>
        /// Copies names and urls from both images. If the primary image's NodeType is the folder or
        /// file type, both urls are replaced with the matching icon url.
        /// </summary>
        protected virtual void MapMediaProperties(ProductBase product)
        {
            Content.Content primaryImage = ImageService.GetImage(product.PrimaryImageId);

            product.PrimaryImageName = primaryImage.Name;
            product.PrimaryImageUrl = primaryImage.Url;

            Content.Content thumbnailImage = ImageService.GetImage(product.ThumbnailImageId);

            product.ThumbnailImageName = thumbnailImage.Name;
            product.ThumbnailImageUrl = thumbnailImage.Url;

            // A primary image with no NodeType keeps the urls returned by ImageService.
            if (string.IsNullOrEmpty(primaryImage.NodeType)) return;

            if (primaryImage.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
            {
                product.PrimaryImageUrl = Constants.ImagePicker.FolderIconUrl;
            }

            if (primaryImage.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
            {
                product.PrimaryImageUrl = Constants.ImagePicker.FileIconUrl;
            }


            // The thumbnail url is also chosen from the primary image's NodeType, not from the
            // thumbnail's own.
            if (primaryImage.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
            {
                product.ThumbnailImageUrl = Constants.ImagePicker.FolderIconUrl;
            }

            if (primaryImage.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
            {
                product.ThumbnailImageUrl = Constants.ImagePicker.FileIconUrl;
            }
        }

        /// <summary>
        /// Returns the query unchanged when neither guid is set. CategoryGuid wins when both are
        /// set. ProductGuid matches products whose parent has that guid.
        /// </summary>
        protected virtual IQueryable<Product> FindProducts(IQueryable<Product> products, ProductsBuiltInPropertiesQueryArgs args)
        {
            if (!args.CategoryGuid.HasValue && !args.ProductGuid.HasValue)
            {
                return products;
            }

            if (args.CategoryGuid.HasValue)
            {
                products = products.Where(product => product.CategoryProductRelations.Any(categoryProductRelation => categoryProductRelation.Category.Guid == args.CategoryGuid));
            }
            else
            {
                products = products.Where(product => product.ParentProduct.Guid == args.ProductGuid);
            }

            return products;
        }

        /// <summary>
        /// A leading "-" means descending. The column is resolved in order: a mapped Product
        /// property, then a price group name, then "definition", and finally a product definition
        /// field name.
        /// </summary>
        protected virtual IQueryable<Product> Sort(IQueryable<Product> query, string sort)
        {
            if (string.IsNullOrEmpty(sort))
                return query;

            var columnName = sort.StartsWith("-") ? sort.Remove(0, 1) : sort;

            // Compares against NHibernate's mapped property names, ignoring case. ApplySort gets
            // the full sort string, "-" included; for example "-Name" gives columnName "Name".
            if (SessionProvider.GetSession().SessionFactory.GetClassMetadata(typeof(Product)).PropertyNames.Any(propertyName => propertyName.ToLower().Equals(columnName.ToLower())))

            {
                query = query.ApplySort(sort);
                return query;
            }

            // Runs its own database query to check whether any ProductPrice belongs to a price
            // group with this name, ignoring case.
            if (SessionProvider.GetSession().Query<ProductPrice>().WithOptions(queryOptions => queryOptions.SetCacheable(true)).Any(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower())))
            {
                if (sort.StartsWith("-"))
                {
                    // Orders by the amount of the first price in that group with MinimumQuantity
                    // 1. A product with no such price gets the default amount.
                    query = query.OrderByDescending(product =>
                        product.ProductPrices
                            .Where(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) && productPrice.MinimumQuantity == 1)
                            .Select(productPrice => productPrice.Price.Amount)
                            .FirstOrDefault()
                    );
                    return query;
                }
                else
                {
                    // Ascending order first puts products that have a matching price, then orders
                    // them by amount. This keeps products without a price from leading the list
                    // with the default amount.
                    query = query.OrderByDescending(product => product.ProductPrices.Any(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) && productPrice.MinimumQuantity == 1)).ThenBy(product =>
                        product.ProductPrices
                            .Where(productPrice => productPrice.Price.PriceGroup.Name.ToLower().Equals(columnName.ToLower()) && productPrice.MinimumQuantity == 1)
                            .Select(productPrice => productPrice.Price.Amount)
                            .FirstOrDefault()
                    );
                    return query;
                }

            }

            // Exact, case-sensitive match, unlike the property and price group checks above.
            if (columnName == "definition")
            {
                if (sort.StartsWith("-"))
                {
                    query = query.OrderByDescending(product => product.ProductDefinition.Name);
                    return query;
                }
                else
                {
                    query = query.OrderBy(product => product.ProductDefinition.Name);
                    return query;
                }
            }

            if (sort.StartsWith("-"))
            {
                // Orders by the stored Value of the first property whose definition field has this
                // name.
                query = query.OrderByDescending(product => product.ProductProperties.Where(property => property.ProductDefinitionField.Name == columnName).Select(property => property.Value).FirstOrDefault());
                return query;
            }
            else
            {
                // Products whose definition includes the field come first, then they are ordered
                // by that field's value.
                query = query.OrderByDescending(product => product.ProductDefinition.ProductDefinitionFields.Any(productDefinitionField => productDefinitionField.Name == columnName)).ThenBy(product => product.ProductProperties.Where(property => property.ProductDefinitionField.Name == columnName).Select(property => property.Value).FirstOrDefault());
                return query;
            }
        }
    }
}
