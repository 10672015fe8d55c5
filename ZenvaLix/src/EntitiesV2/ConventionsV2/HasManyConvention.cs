/*
 * Adds a "Deleted = 0" SQL condition to each one-to-many collection whose element type implements
 * ISoftDeletableEntity, so rows flagged as deleted are not loaded into those collections.
 */
using System;
using System.Linq;
using System.Reflection;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace ZenvaLix.EntitiesV2.ConventionsV2
{
    public class HasManyConvention : IHasManyConvention
    {
        #region IConvention<IOneToManyCollectionInspector,IOneToManyCollectionInstance> Members

        public void Apply(IOneToManyCollectionInstance instance)
        {

            Type softDelete = typeof (ISoftDeletableEntity);
            // GetInterfaces lists each interface once, including inherited ones, so count is
            // either 0 or 1.
            int count = instance.ChildType.GetInterfaces().Where(x => x == softDelete).Count();
            if (count == 1)
            {
                instance.Where("Deleted = 0"); 
            }
           
        }

        #endregion


    }
}
