/*
 * Looks up one non-deleted category by Guid and flattens it into a single result: its built-in
 * fields, its definition's name and Guid, and its image's URL, name and id. When the caller may
 * use the requested language, the result also gets the localized display name and description.
 * Returns null when no matching category exists. The lookup is marked cacheable, so repeated calls
 * may be answered from the NHibernate query cache.
 */
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class CategoryBuiltInPropertiesQuery : NHibernateQueryBase<CategoryBuiltInPropertiesQueryArgs, CategoryBuiltInPropertiesQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }
        
        [Mandatory]
        public IImageService ImageService { get; set; }

        public override CategoryBuiltInPropertiesQueryResult Execute(CategoryBuiltInPropertiesQueryArgs args)
        {
            // Soft-deleted categories are filtered out, so a deleted category is handled the same
            // as a missing one.
            var category = SessionProvider.GetSession().Query<Category>().WithOptions(x => x.SetCacheable(true)).FirstOrDefault(x => x.Guid == args.CategoryGuid && !x.Deleted);

            if (category == null)
            {
                return null;
            }
            var result = new CategoryBuiltInPropertiesQueryResult
            {
                Name = category.Name,
                SortOrder = category.SortOrder,
                CreatedOn = category.CreatedOn,
                CreatedBy = category.CreatedBy,
                ModifiedBy = category.ModifiedBy,
                ModifiedOn = category.ModifiedOn,
                DisplayOnWebsite = category.DisplayOnSite,
                
            };

            // The result's Definition stays unset when the category has no definition.
            if (category.Definition != null)
            {
                result.Definition = new CategoryBuiltInPropertiesQueryResult.DefinitionDTO
                {
                    Name = category.Definition.Name,
                    Guid = category.Definition.Guid
                };
            }

            var image = ImageService.GetImage(category.ImageMediaId);
            result.MediaUrl = image.Url;
            result.MediaName = image.Name;
            result.MediaId = image.Id;
            
            // Without language permission, DisplayName and Description are never assigned, and no
            // other culture is used in their place.
            if (SecurityService.HasLanguagePermission(args.CultureCode))
            {
                result.DisplayName = category.GetDescription(args.CultureCode).DisplayName;
                result.Description = category.GetDescription(args.CultureCode).Description;
            }

            return result;
        }
    }
}
