using NHibernate;
using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Provides the NHibernate session.
    /// </summary>
    public interface ISessionProvider : IDisposable
    {
        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <returns></returns>
        ISession GetSession();
    }


}
