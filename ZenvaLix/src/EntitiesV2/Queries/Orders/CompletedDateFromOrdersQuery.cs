/*
 * Returns, as yyyy-MM-dd strings, the completion dates of numbered orders in the allowed stores
 * that were completed in the last 90 days. There is one string per order, so dates can repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;


namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public class CompletedDateFromOrdersQuery : ICannedQuery<string>
    {
        private readonly IList<int> _allowedStoreIds;

        public CompletedDateFromOrdersQuery(IList<int> allowedStoreIds)
        {
            _allowedStoreIds = allowedStoreIds;
        }

        #region ICannedQuery Members

        public IEnumerable<string> Execute(ISession session)
        {
			// A null or empty store list returns an empty result without querying, which also
			// avoids an empty IN list.
			if(_allowedStoreIds == null)
			{
				return new List<string>();
			}

			if (!_allowedStoreIds.Any())
			{
				return new List<string>();
			}

			// This is local midnight 90 days back. The query uses a strict greater-than, so an
			// order completed exactly at that midnight is left out.
			var fromDate = DateTime.Now.Date.AddDays(-90);

			return
					 session.CreateQuery(@"
					SELECT 
						order.CompletedDate
					FROM
						PurchaseOrder order
					WHERE
						order.ProductCatalogGroup.ProductCatalogGroupId in (:allowdStoreIds) AND
						order.OrderNumber IS NOT NULL AND 
						order.CompletedDate IS NOT NULL AND
						order.CompletedDate > :date

			")
					.SetParameter("date", fromDate)
					.SetParameterList("allowdStoreIds", _allowedStoreIds)
					.Future<DateTime>().ToList().Select(x => x.ToString("yyyy-MM-dd"));

        }

        #endregion
    }
}
