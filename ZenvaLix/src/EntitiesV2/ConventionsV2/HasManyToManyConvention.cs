/*
 * Applies the same soft-delete filtering to many-to-many collections. When the element type
 * implements ISoftDeletableEntity, "Deleted = 0" is set on the relationship part of the mapping
 * rather than on the collection itself.
 */
using System;
using System.Linq;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace ZenvaLix.EntitiesV2.ConventionsV2
{
    public class HasManyToManyConvention : IHasManyToManyConvention
    {
        #region IConvention<IManyToManyCollectionInspector,IManyToManyCollectionInstance> Members

        public void Apply(IManyToManyCollectionInstance instance)
        {
            Type softDelete = typeof(ISoftDeletableEntity);
            // GetInterfaces yields each interface once, so count is either 0 or 1.
            int count = instance.ChildType.GetInterfaces().Where(x => x == softDelete).Count();
            if (count == 1)
            {
                instance.Relationship.Where("Deleted = 0");
            }

        }

        #endregion
    }
}
