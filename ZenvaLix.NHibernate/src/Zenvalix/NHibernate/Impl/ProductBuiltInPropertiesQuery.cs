/*
 * Loads the built-in properties of a single product, found by its guid, and returns them as one
 * result object. It first checks whether the caller has permission for the requested culture. It
 * then runs a cacheable NHibernate LINQ projection over the product, its definition, its
 * culture-matched description and its category relations. Last, it fills in image names and URLs
 * by looking up the projected media ids through the image service.
 */
using NHibernate.Linq;
using System;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Content;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductBuiltInPropertiesQuery : NHibernateQueryBase<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult>
    {

        /// <summary>
        /// Used after the query to turn the stored primary and thumbnail media ids into image names
        /// and URLs.
        /// </summary>
        [Mandatory]
        public IImageService ImageService { get; set; }

        /// <summary>
        /// Decides whether the culture-specific description fields are read at all.
        /// </summary>
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public override ProductBuiltInPropertiesQueryResult Execute(ProductBuiltInPropertiesQueryArgs args)
        {
            // Evaluated before the query so the projection sees a plain boolean; when it is false,
            // DisplayName, ShortDescription and LongDescription are null even if text exists for
            // the culture.
            bool hasLanguagePermission = SecurityService.HasLanguagePermission(args.CultureCode);

            // The query is marked cacheable in the catalog foundation cache region and narrowed to
            // the product whose Guid equals args.ProductGuid.
            var query = SessionProvider.GetSession().Query<Product>()
                .WithOptions(queryOptions =>
                {
                    queryOptions.SetCacheable(true).SetCacheRegion(ZenvaLix.Constants.Cache.Regions.CatalogFoundation);
                })
                .Where(product => product.Guid == args.ProductGuid);

            // First() throws if no product has the guid. Each description field takes the first
            // description whose CultureCode matches, or null if none does. ParentCategoryId is 0
            // when the product has no category relations; otherwise it is the CategoryId of the
            // first relation returned, with no ordering applied.
            var productBuiltInProperties = query
                .Select(product => new ProductBuiltInPropertiesQueryResult
                    {
                        Sku = product.Sku,
                        VariantSku = product.VariantSku,
                        CreatedBy = product.CreatedBy,
                        CreatedOn = product.CreatedOn,
                        Definition = new SelectableField
                        {
                            Guid = product.ProductDefinition.Guid,
                            Name = product.ProductDefinition.Name
                        },
                        Guid = product.Guid,
                        Name = product.Name,
                        ModifiedBy = product.ModifiedBy,
                        ModifiedOn = product.ModifiedOn,
                        PrimaryImageId = product.PrimaryImageMediaId,
                        ThumbnailImageId = product.ThumbnailImageMediaId,
                        ProductId = product.ProductId,
                        DisplayOnWebsite = product.DisplayOnSite,
                        DisplayName = hasLanguagePermission ? product.ProductDescriptions.Where(description => description.CultureCode == args.CultureCode).Select(description => description.DisplayName).FirstOrDefault() : null,
                        ShortDescription = hasLanguagePermission ? product.ProductDescriptions.Where(description => description.CultureCode == args.CultureCode).Select(description => description.ShortDescription).FirstOrDefault() : null,
                        LongDescription = hasLanguagePermission ? product.ProductDescriptions.Where(description => description.CultureCode == args.CultureCode).Select(description => description.LongDescription).FirstOrDefault() : null,
                        ParentCategoryId = product.CategoryProductRelations.Any()
                            ? product.CategoryProductRelations
                                .Where(x => x.Product.Guid == args.ProductGuid)
                                .Select(x => x.Category.CategoryId).FirstOrDefault()
                            : 0
                    })
                .First();


            // Both lookups use ids taken from the finished projection, so they run only after the
            // database query has returned.
            var primaryImage = this.ImageService.GetImage(productBuiltInProperties.PrimaryImageId);
            var thumbnailImage = this.ImageService.GetImage(productBuiltInProperties.ThumbnailImageId);
            productBuiltInProperties.PrimaryImageName = primaryImage.Name;
            productBuiltInProperties.ThumbnailImageName = thumbnailImage.Name;
            productBuiltInProperties.PrimaryImageUrl = primaryImage.Url;
            productBuiltInProperties.ThumbnailImageUrl = thumbnailImage.Url;

            return productBuiltInProperties;
        }
    }
}
