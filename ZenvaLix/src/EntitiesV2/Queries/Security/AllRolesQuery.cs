/*
 * Loads every role with its parent role fetched. A second future query fetches roles with their
 * users. Both queries are cacheable in the security region, and enumerating the first one runs the
 * whole batch.
 */
namespace ZenvaLix.EntitiesV2.Queries.Security {
	using NHibernate;
	using System.Collections.Generic;
	using System.Linq;

	public class AllRolesQuery : ICannedQuery<Role> {

		public IEnumerable<Role> Execute(ISession session) {
			var roles = session.CreateQuery(@"
					from Role role
					left outer join fetch role.ParentRole")
				.SetCacheRegion(Constants.Cache.Regions.SecurityFoundation)
				.SetCacheable(true)
				.Future<Role>();
				
			// This result is never returned. It exists so the users fetch runs in the same batch
			// and its results go into the cache.
			IEnumerable<Role> futureUsers = session
				.CreateQuery(@"
					from Role r 
					left outer join fetch r.Users")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.SecurityFoundation)
		.Future<Role>() as IEnumerable<Role>;

			//Invoke the future so it's cached
			return roles.ToList();
		}
	}
}
