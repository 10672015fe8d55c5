/*
 * Loads the enabled admin tabs of the admin page with a given full name, ordered by SortOrder,
 * through the query cache.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using NHibernate;


namespace ZenvaLix.EntitiesV2.Queries.Admin
{
	public class TabsForPageQuery : ICannedQuery<AdminTab>
	{
		private readonly string _pageName;

		public TabsForPageQuery(string pageName)
		{
			_pageName = pageName;
		}

		#region ICannedQuery<AdminTab> Members

		public IEnumerable<AdminTab> Execute(ISession session)
		{
			const bool useCache = true;
			string cacheRegion = Constants.Cache.Regions.CatalogFoundation;

			// The query is returned as a future, so nothing runs until the caller enumerates it;
			// it then executes together with any other pending futures in the session.
			return session.CreateQuery(@"
								select adminTab from AdminTab adminTab
								inner join adminTab.AdminPage adminPage
								where adminPage.FullName = :FullName AND
								adminTab.Enabled = true
								order by adminTab.SortOrder")
								.SetParameter("FullName", _pageName)
								.SetCacheable(useCache)
								.SetCacheRegion(cacheRegion)
								.Future<AdminTab>();
		}

		#endregion
	}
}
