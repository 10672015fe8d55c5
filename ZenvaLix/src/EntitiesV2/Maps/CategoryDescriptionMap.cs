/*
 * Maps localized category text, cached read-write in the catalog region; every row needs a culture
 * code, a display name and a category.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CategoryDescriptionMap : BaseClassMap<CategoryDescription>
    {
        public CategoryDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.CategoryDescriptionId);
            // Culture codes are capped at five characters, which fits forms such as "en-US".
            Map(x => x.CultureCode).Not.Nullable().Length(5);
            Map(x => x.DisplayName).Not.Nullable();
            Map(x => x.Description).Length(4001);
            Map(x => x.Guid);
            References(x => x.Category).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
