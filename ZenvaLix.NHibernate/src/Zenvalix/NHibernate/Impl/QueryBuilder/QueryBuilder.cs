using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using NHibernate.Linq;

namespace ZenvaLix.NHibernate.Impl.QueryBuilder
{
    /// <summary>
    /// Base querybuilder for all entity types, the entities that inherits from this should set the default where clause, order by, default value etc.
    /// Returns  NHibernate.Linq.IQueryable&lt;T&gt;
    /// </summary>
    public class QueryBuilder : IQueryBuilder
    {

        /// <summary>
        /// Gets or sets the session provider.
        /// </summary>
        /// <value>
        /// The session provider.
        /// </value>
        [Mandatory]
        public ISessionProvider SessionProvider { get; set; }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cacheable">have you implemented the 2ndLevelCacheHandler in hbm mapping for the entity</param>
        /// <param name="cacheRegion">name the cache region</param>
        /// <returns>NHibernate.Linq.IQueryable&lt;T&gt;</returns>
        public IQueryable<T> GetQuery<T>(bool cacheable = false, string cacheRegion = null) where T : IEntity
        {
            // Each call opens its query on the current session, so results follow that session's
            // transaction.
            return SessionProvider.GetSession().Query<T>()
                .WithOptions(queryOptions => queryOptions.SetCacheable(cacheable)
                    .SetCacheRegion(cacheRegion ?? Constants.Cache.Regions.MarketingFoundation));
        }
    }
}
