/*
 * Maps a category to its table: its scalar columns, its nullable audit and image columns, and its
 * links to products, descriptions, child categories, parent and catalog.
 */
using System;
using System.Linq;

using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class CategoryMap: ClassMap<Category>
    {
        public CategoryMap()
        {
            Id(x => x.CategoryId);
            Map(x => x.Name);
            Map(x => x.DisplayOnSite);
            Map(x => x.CreatedOn);
            Map(x => x.ModifiedBy).Nullable();
            Map(x => x.ModifiedOn).Nullable();
            Map(x => x.Deleted);
            Map(x => x.SortOrder);
            // This is read-only because the ParentCategory reference below writes the same column,
            // and two writable mappings of one column would clash.
            Map(x => x.ParentCategoryId).Nullable().ReadOnly();
            Map(x => x.ProductCatalogId);
            Map(x => x.ImageMediaId).Nullable();

            // ManyToMany
            HasManyToMany(x => x.Products)
                .Cascade.SaveUpdate()
                .Table("zenvaLix_CategoryProductRelation")
                .BatchSize(500);

            HasMany(x => x.CategoryDescriptions).BatchSize(2000);

            // Children are found by their ParentCategoryId, and every operation, delete included,
            // cascades to them.
            HasMany(x => x.Categories)
                .Cascade.All()
                .KeyColumn("ParentCategoryId")
                .BatchSize(2000);

            References(x => x.ParentCategory).Column("ParentCategoryId");
            References(x => x.ProductCatalog);
            HasMany(x => x.ProductCatalogs);

        }
    }
}
