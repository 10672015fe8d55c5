/*
 * Loads a non-deleted category by Guid through a cacheable NHibernate query and copies its
 * built-in fields into a flat result. Returns null when no such category exists. The definition is
 * added only when the category has one. Image URL, name and id come from the image service, looked
 * up by the category's image media id. Localized display name and description are filled only when
 * the security service grants permission for the requested culture code.
 */
using System;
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
            var category = SessionProvider.GetSession().Query<Category>()
                .WithOptions(x => x.SetCacheable(true))
                .FirstOrDefault(x => x.Guid == args.CategoryGuid && !x.Deleted);

            if (category == null)
            {
                return null;
            }

            var model = new CategoryBuiltInPropertiesQueryResult
            {
                Name = category.Name,
                SortOrder = category.SortOrder,
                CreatedOn = category.CreatedOn,
                CreatedBy = category.CreatedBy,                
                ModifiedBy = category.ModifiedBy,
                ModifiedOn = category.ModifiedOn,
                DisplayOnWebsite = category.DisplayOnSite,
            };

            if (category.Definition != null)
            {
                model.Definition = new CategoryBuiltInPropertiesQueryResult.DefinitionDTO { Name = category.Definition.Name, Guid = category.Definition.Guid };
            }
   
            var image = this.ImageService.GetImage(category.ImageMediaId);
            model.MediaUrl = image.Url;
            model.MediaName = image.Name;
            model.MediaId = image.Id;
            
            // Without that permission the localized fields are left unset while every other field
            // is still returned; the description for the culture is looked up twice, once per
            // field.
            if (SecurityService.HasLanguagePermission(args.CultureCode))
            {
                model.DisplayName = category.GetDescription(args.CultureCode).DisplayName;
                model.Description = category.GetDescription(args.CultureCode).Description;
            }

            return model;
        }
    }
}
