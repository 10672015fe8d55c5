/*
 * Declares the reporting queries. Each takes a date range and returns a sequence of DateAggregate
 * rows, so a caller can handle every report the same way, whatever it counts or sums.
 */
using System.Collections;
using System.Collections.Generic;
using ZenvaLix.BelvoTra.Reporting.Entities;

namespace ZenvaLix.BelvoTra.Reporting.Interfaces
{
    public interface IReportingService
    {
        IEnumerable<DateAggregate> OrdersByDay(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> ProductsMostSold(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> OrdersByStatus(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> AbandonedBasketsValueByDay(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> MostPopularProductsInCart(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> CustomersByDateCreated(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> CountOfCustomersByDateCreated(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> TopCustomersByValue(IHasDateFilters dateRange);
        IEnumerable<DateAggregate> TopCustomersByCount(IHasDateFilters dateRange);
        /// <summary>
        /// Unlike the other members, this one takes the concrete DateFilter type rather than
        /// IHasDateFilters, so callers must pass that type.
        /// </summary>
        IEnumerable<DateAggregate> ProductsLowOnStock(DateFilter dateRange);
    }
}
