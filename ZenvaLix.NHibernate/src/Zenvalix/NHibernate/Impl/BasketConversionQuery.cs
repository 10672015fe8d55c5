/*
 * Computes a basket conversion percentage for a set of stores over a date range with one native
 * SQL aggregate. Execute binds the store guids, the two dates and two status lists taken from the
 * virtual methods below, which subclasses can override to change which orders count. The integer
 * percentage comes back wrapped in a BasketConversionQueryResult.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using NHibernate.Linq;

namespace ZenvaLix.NHibernate.Impl
{
    public class BasketConversionQuery : NHibernateQueryBase<DashboardOverviewQueryArgs, BasketConversionQueryResult>
    {
        public override BasketConversionQueryResult Execute(DashboardOverviewQueryArgs args)
        {
            /* The below query returns the first number in this line
             * (X / 100 which means X percent is a number between 0-100)
             * (number of basket that has been ordered / number of total baskets)
             * (ie. 123 / 515) 
             */
                var result = this.SessionProvider.GetSession()
                    .CreateSQLQuery(@"
                    SELECT SUM(CASE WHEN OrderStatusId NOT IN (:orderStatuses) THEN 1 ELSE 0 END) * 100 / count(*)
            FROM zenvaLix_PurchaseOrder po
            INNER JOIN 
                zenvaLix_ProductCatalogGroup pcg ON po.ProductCatalogGroupId = pcg.ProductCatalogGroupId
            WHERE 
                po.OrderStatusId IN (:orderStatusesToIncludeInQuery) AND
                pcg.Guid IN (:guids) AND 
                pcg.Deleted = 0 AND
                :startDate <= CASE WHEN po.OrderStatusId IN (:orderStatuses) THEN po.ModifiedOn ELSE po.CompletedDate END AND
                :endDate >= CASE WHEN po.OrderStatusId IN (:orderStatuses) THEN po.ModifiedOn ELSE po.CompletedDate END")
                    .SetParameterList("guids", args.StoreGuids)
                    .SetParameterList("orderStatuses", OrderStatusesThatHasNotBeenConverted())
                    .SetParameterList("orderStatusesToIncludeInQuery", OrderStatusesToIncludeInQuery()) 
                    .SetDateTime("startDate", args.From)
                    .SetDateTime("endDate", args.To)
                    .UniqueResult<int?>();

                // UniqueResult can yield null, which GetValueOrDefault turns into 0.
                return new BasketConversionQueryResult
                {
                    BasketConversionRatePercent = result.GetValueOrDefault(0)
                };
        }

        /// <summary>
        /// Only orders in these statuses enter the denominator.
        /// </summary>
        protected virtual IList<int> OrderStatusesToIncludeInQuery()
        {
            return new List<int>
            {
                1,
                2,
                3,
                5,
                6,
                7,
                1000000,
                1000001,
                1000002,
            };
        }

        /// <summary>
        /// Rows in these statuses are left out of the numerator and are dated by ModifiedOn.
        /// </summary>
        protected virtual IList<int> OrderStatusesThatHasNotBeenConverted()
        {
            return new List<int>
            {
               1
            };
        }
    }
}
