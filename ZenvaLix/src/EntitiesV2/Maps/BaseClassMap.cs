/*
 * Shared Fluent NHibernate base class, which requires mapped types to implement IEntity.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public abstract class BaseClassMap<TEntity> : ClassMap<TEntity> where TEntity : IEntity
    {
        protected BaseClassMap()
        {
        }
    }
}
