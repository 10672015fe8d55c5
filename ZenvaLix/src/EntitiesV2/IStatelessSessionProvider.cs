using System;
using NHibernate;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Provides the NHibernate stateless session.
    /// </summary>
    public interface IStatelessSessionProvider : IDisposable
    {
        /// <summary>
        /// Stateless sessions do not track the entities they load.
        /// </summary>
        IStatelessSession GetStatelessSession();
    }
}
