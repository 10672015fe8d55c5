/*
 * Evicts cached queries and every mapped collection role and entity type from the NHibernate
 * session factory's second-level cache, then clears the first-level cache of the session that the
 * injected provider returns.
 */
using NHibernate;
using NHibernate.Metadata;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2 {
    public class CacheProvider : ICacheProvider {
        private readonly ISessionProvider _sessionProvider;

        public CacheProvider( ISessionProvider sessionProvider ) {
            _sessionProvider    = sessionProvider;
        }

        public void ClearCache() {
            var session         = this._sessionProvider.GetSession();

            session.SessionFactory.EvictQueries();

            foreach( KeyValuePair<string, ICollectionMetadata> collectionClassMetadata in session.SessionFactory.GetAllCollectionMetadata( ) ) {
                session.SessionFactory.EvictCollection( collectionClassMetadata.Key );
            }

            foreach( KeyValuePair<string, IClassMetadata> classMetadata in session.SessionFactory.GetAllClassMetadata( ) ) {
                session.SessionFactory.EvictEntity( classMetadata.Key );
            }

            // Clearing the session last drops instances it already holds, so later reads through
            // it hit the database instead of returning stale objects.
            session.Clear();
        }
    }
}
