/*
 * Maps catalog categories as a tree: each category belongs to one required product catalog, may
 * have a parent, and owns its properties, product links, descriptions and child categories.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CategoryMap : BaseClassMap<Category>
    {
        public CategoryMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.CategoryId);
            Map(x => x.Name).Not.Nullable();
            Map(x => x.DisplayOnSite);
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.Deleted);
            Map(x => x.SortOrder);
            // Generated.Never means NHibernate never reads this value back from the database after
            // an insert or update.
            Map(x => x.ImageMediaId).Generated.Never();
            Map(x => x.Guid);
            // With AllDeleteOrphan, a property, product link or description is deleted as soon as
            // it is removed from its set.
            HasMany(x => x.CategoryProperties).AsSet().Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();
            HasMany(x => x.CategoryProductRelations).AsSet().Inverse().Cascade.AllDeleteOrphan().BatchSize(DatabaseConstants.ReferencedCategoriesBatchSize).Cache.ReadWrite();
            HasMany(x => x.CategoryDescriptions).AsSet().Inverse().Cascade.AllDeleteOrphan().BatchSize(DatabaseConstants.MaximumCommandBatchSize).Cache.ReadWrite();
            // Children share the ParentCategoryId column with the ParentCategory reference below.
            // Because this side is inverse, that reference writes the column, and SQL returns the
            // children ordered by SortOrder.
            HasMany(x => x.Categories).AsSet().Inverse().Cascade.All().BatchSize(DatabaseConstants.ReferencedCategoriesBatchSize).KeyColumn("ParentCategoryId").OrderBy("SortOrder").Cache.ReadWrite();
            References(x => x.Definition);
            References(x => x.ParentCategory).Cascade.SaveUpdate().Column("ParentCategoryId");
            References(x => x.ProductCatalog).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
