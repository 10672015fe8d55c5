/*
 * Loads one product's built-in properties by Guid in a single projected, cacheable query, then
 * adds image names and URLs through the image service. The three description fields are taken from
 * the description row for the requested culture, but only when the security service grants
 * permission for that culture; otherwise they are null. The projection carries only the image ids,
 * so each image is resolved in a separate service call after the query.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Content;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
	/// <summary>
    /// Concrete query meant to get the build in properties for a product. Use it to avoid n+1
    /// </summary>
    public class ProductBuiltInPropertiesQuery : NHibernateQueryBase<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult>
    {
		/// <summary>
		/// Image service used to figure out the image url's for the product
		/// </summary>
        [Mandatory]
        public IImageService ImageService { get; set; }

        /// <summary>
        /// The security service.
        /// </summary>
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Main execute method that calls into the database and gets the corrct result. 
        /// </summary>
        /// <param name="args">parameters that the query accept.</param>
        public override ProductBuiltInPropertiesQueryResult Execute(ProductBuiltInPropertiesQueryArgs args)
        {
            // The permission is checked once, before the query, so the projection tests a plain
            // boolean; without permission, DisplayName, ShortDescription and LongDescription all
            // stay null.
            var hasLanguagePermission = SecurityService.HasLanguagePermission(args.CultureCode);

            // Cached in the CatalogFoundation region. Because of the final First, a Guid that
            // matches no product makes the call fail rather than return null. ParentCategoryId
            // takes the category of the first relation row returned, and the order of those rows
            // is not set here.
            ProductBuiltInPropertiesQueryResult productBuiltInPropertiesQueryResult = SessionProvider.GetSession().Query<Product>()
                .WithOptions(queryOptions => queryOptions.SetCacheable(true).SetCacheRegion(Constants.Cache.Regions.CatalogFoundation))
                .Where(product => product.Guid == args.ProductGuid)
                .Select(product => new ProductBuiltInPropertiesQueryResult
                {
                    Sku = product.Sku,
                    VariantSku = product.VariantSku,
                    CreatedBy = product.CreatedBy,
                    CreatedOn = product.CreatedOn,
                    Definition = new ProductBuiltInPropertiesQueryResult.ProductDefinition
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
                    DisplayName = hasLanguagePermission
                    ? product.ProductDescriptions.Where(description => description.CultureCode == args.CultureCode).Select(description => description.DisplayName).FirstOrDefault()
                    : null,
                    ShortDescription = hasLanguagePermission
                    ? product.ProductDescriptions.Where(description => description.CultureCode == args.CultureCode).Select(description => description.ShortDescription).FirstOrDefault()
                    : null,
                    LongDescription = hasLanguagePermission
                    ? product.ProductDescriptions.Where(description => description.CultureCode == args.CultureCode).Select(description => description.LongDescription).FirstOrDefault()
                    : null,
					ParentCategoryId = product.CategoryProductRelations.Select(x => x.Category.CategoryId).First()
                })
                .First();

            // Two separate lookups: one by the primary image id and one by the thumbnail id.
            var primaryImage = ImageService.GetImage(productBuiltInPropertiesQueryResult.PrimaryImageId);
            var thumbnailImage = ImageService.GetImage(productBuiltInPropertiesQueryResult.ThumbnailImageId);
            
            // The names and URLs are set on the object that was already projected, because the
            // query holds only the media ids.
            productBuiltInPropertiesQueryResult.PrimaryImageName = primaryImage.Name;
            productBuiltInPropertiesQueryResult.ThumbnailImageName = thumbnailImage.Name;
            productBuiltInPropertiesQueryResult.PrimaryImageUrl = primaryImage.Url;
            productBuiltInPropertiesQueryResult.ThumbnailImageUrl = thumbnailImage.Url;


            return productBuiltInPropertiesQueryResult;
        }
    }
}
