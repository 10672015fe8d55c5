/*
 * Builds the property view of one category, looked up by Guid among non-deleted categories. Scalar
 * fields are copied directly, then the optional definition and the image details are added.
 * Localized texts are filled only when the security service grants the requested language for the
 * category's catalog group.
 */
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using NHibernate.Linq;
using ZenvaLix.Security;
using System;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security.Default;
using ZenvaLix.Content;

namespace ZenvaLix.NHibernate.Impl
{
    public class CategoryPropertiesQuery : NHibernateQueryBase<CategoryPropertiesQueryArgs, CategoryPropertiesQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public IImageService ImageService { get; set; }

        public override CategoryPropertiesQueryResult Execute(CategoryPropertiesQueryArgs args)
        {
            var category = SessionProvider.GetSession().Query<Category>()
                .Cacheable()
                .FirstOrDefault(x => x.Guid == args.CategoryGuid && !x.Deleted);

            // A missing or deleted category yields null rather than an empty result, so callers
            // must check for null.
            if (category == null)
            {
                return null;
            }

            var result = new CategoryPropertiesQueryResult
            {
                Name = category.Name,
                SortOrder = category.SortOrder,
                CreatedOn = category.CreatedOn,
                CreatedBy = category.CreatedBy,
                ModifiedBy = category.ModifiedBy,
                ModifiedOn = category.ModifiedOn,
                DisplayOnWebsite = category.DisplayOnSite
            };

            // Definition stays null when the category has none.
            if (category.Definition != null)
            {
                result.Definition = new CategoryPropertiesQueryResult.DefinitionDTO
                {
                    Name = category.Definition.Name,
                    Guid = category.Definition.Guid,
                };
            }

            // Url, Name and Id all come from the single image returned for ImageMediaId.
            var image = ImageService.GetImage(category.ImageMediaId);
            result.MediaUrl = image.Url;
            result.MediaName = image.Name;
            result.MediaId = image.Id;

            // Without language permission, DisplayName and Description keep their default values.
            // GetDescription is called once for each field.
            if (SecurityService.HasLanguagePermission(args.CultureCode, category.ProductCatalog.ProductCatalogGroup))
            {
                result.DisplayName = category.GetDescription(args.CultureCode).DisplayName;
                result.Description = category.GetDescription(args.CultureCode).Description;
            }

            return result;
        }
    }
}
