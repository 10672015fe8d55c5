/*
 * Adds up order totals, VAT, tax and shipping for each catalog group name and billing currency.
 * Only the given groups count, and orders with status id 1, 4 or 7 are left out. An order with no
 * completed date is always included, whatever the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Transactions
{
	public class StoreSalesSummaryQuery : ICannedQuery<StoreSalesSummary>
	{
		private DateTime StartDate { get; set; }
		private DateTime EndDate { get; set; }
		private List<ProductCatalogGroup> ProductCatalogGroups { get; set; }

		public StoreSalesSummaryQuery(DateTime startDate, DateTime endDate, List<ProductCatalogGroup> productCatalogGroups)
		{
			StartDate = startDate;
			EndDate = endDate;
			ProductCatalogGroups = productCatalogGroups;
		}

		public IEnumerable<StoreSalesSummary> Execute(ISession session)
		{
			// An empty group list returns an empty list without a query; a null list throws here.
			if (!ProductCatalogGroups.Any())
			{
				return new List<StoreSalesSummary>();
			}

			// The dates are cut to midnight, and the end moves to the next midnight with an
			// exclusive "<". An end date at any time on day D therefore covers all of D.
			return session
				.CreateQuery(
					@"
					SELECT 
						p.Name AS Name,
						SUM(po.OrderTotal) AS Revenue,
						SUM(po.VAT) AS VATTotal,
						SUM(po.TaxTotal) AS TaxTotal,
						SUM(po.ShippingTotal) AS ShippingTotal,
						po.BillingCurrency.ISOCode AS Currency
					FROM
						PurchaseOrder as po
						left join po.ProductCatalogGroup as p
					WHERE
						(
							(po.CompletedDate >= :startDate AND po.CompletedDate < :endDate)
							OR
							(
								:startDate IS NULL
								AND
								:endDate IS NULL
							)
							OR
							po.CompletedDate IS NULL
						)
						AND
							(p in (:productCatalogGroups))
						AND
						(
							NOT po.OrderStatus.OrderStatusId IN (1, 4, 7)
							OR
							po.OrderStatus.OrderStatusId IS NULL
						)
					GROUP BY
						p.Name,
						po.BillingCurrency.ISOCode")
				.SetParameter("startDate", StartDate.Date)
				.SetParameter("endDate", EndDate.Date.AddDays(1))
				.SetParameterList("productCatalogGroups", ProductCatalogGroups)
				.SetResultTransformer(new AliasToBeanResultTransformer(typeof(StoreSalesSummary)))
				.List<StoreSalesSummary>();
		}
	}
}
