/*
 * Maps each entity's identifier to a column named after the entity type plus "Id", so an entity
 * class Product gets the key column ProductId.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace ZenvaLix.EntitiesV2
{
    public class PrimaryKeyConvention : IIdConvention
    {
        #region IConvention<IIdentityInspector,IIdentityInstance> Members

        public void Apply(IIdentityInstance instance)
        {
            instance.Column(instance.EntityType.Name + "Id");
        }

        #endregion
    }
}
