/*
 * Maps category targets as a joined subclass whose own rows live in zenvaLix_CategoryTarget, keyed
 * to the base row by CategoryTargetId.
 */
using System;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CategoryTargetMap : SubclassMap<CategoryTarget>
    {
        public CategoryTargetMap()
        {
            Table("zenvaLix_CategoryTarget");
            
            KeyColumn("CategoryTargetId");
            // The key column already writes this id, so it is read-only here; that stops the same
            // column from being written twice.
            Map(x => x.CategoryTargetId).ReadOnly();
            Map(x => x.Name).Not.Nullable();
            Map(x => x.CategoryGuids).Nullable().Generated.Never();
            Map(x => x.Guid);
        }
    }
}
