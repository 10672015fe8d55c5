using System.Collections.Generic;
using NHibernate.Event;
using NHibernate.Persister.Entity;

namespace ZenvaLix.EntitiesV2.Listeners
{
    /// <summary>
    /// One step of the delete chain run by DeleteEventListenerAggragator: null means "not my
    /// entity, ask the next", true lets the default delete run, false stops it.
    /// </summary>
    public interface IEntityDeleteEventListener
    {
        bool? Delete(IEventSource session, object entity, NHibernate.Engine.EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities);
    }
}
