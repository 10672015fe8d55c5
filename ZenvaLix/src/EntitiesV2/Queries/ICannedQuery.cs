using NHibernate;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries
{
    /// <summary>
    /// A canned query is a very simple interface, which
    /// allows you to query on the session. Meaning that
    /// products brought back in the query are attached to
    /// the session.
    /// 
    /// The entities returned should share the same interface.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ICannedQuery<T>
    {
        /// <summary>
        /// Results are attached to the given session.
        /// </summary>
        IEnumerable<T> Execute(ISession session);
    }

    public interface ICannedQuery
    {
        /// <summary>
        /// Runs for its effect on the session only and returns nothing.
        /// </summary>
        void Execute(ISession session);
    }
}
