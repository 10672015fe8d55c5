/*
 * Exposes each report as a method that wraps the caller's filters in a new query object and passes
 * it to the Select of one shared repository, returning whatever that yields. The repository is
 * resolved once, at construction, from ObjectFactory.Instance, so an IRepository<DateAggregate>
 * must be registered before the service is created. No filtering, grouping or limiting happens
 * here; all of that lives in the query classes.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.BelvoTra.Reporting.Entities;
using ZenvaLix.BelvoTra.Reporting.Interfaces;
using ZenvaLix.BelvoTra.Reporting.Queries.Customers;
using ZenvaLix.BelvoTra.Reporting.Queries.Products;
using ZenvaLix.BelvoTra.Reporting.Queries.PurchaseOrders;
using ZenvaLix.BelvoTra.Reporting.Queries.ShoppingCart;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.BelvoTra.Reporting.ServiceImplementations
{
	public class ReportingService : IReportingService
	{
		private readonly IRepository<DateAggregate> _repository;

		public ReportingService()
		{
			_repository = ObjectFactory.Instance.Resolve<IRepository<DateAggregate>>();
		}

		public IEnumerable<DateAggregate> OrdersByDay(IHasDateFilters dateRange)
		{
			return _repository.Select(new OrdersByDayQuery(dateRange));
		}

		public IEnumerable<DateAggregate> ProductsMostSold(IHasDateFilters dateRange)
		{
			return _repository.Select(new ProductsMostSoldQuery(dateRange));
		}

		public IEnumerable<DateAggregate> OrdersByStatus(IHasDateFilters dateRange)
		{
			return _repository.Select(new OrdersByStatusQuery(dateRange));
		}

		public IEnumerable<DateAggregate> AbandonedBasketsValueByDay(IHasDateFilters dateRange)
		{
			return _repository.Select(new AbandonedBasketsValueByDayQuery(dateRange));
		}

		public IEnumerable<DateAggregate> MostPopularProductsInCart(IHasDateFilters dateRange)
		{
			return _repository.Select(new MostPopularProductsInCartQuery(dateRange));
		}

		public IEnumerable<DateAggregate> CustomersByDateCreated(IHasDateFilters dateRange)
		{
			return _repository.Select(new CustomersByDateCreatedQuery(dateRange));
		}

		public IEnumerable<DateAggregate> CountOfCustomersByDateCreated(IHasDateFilters dateRange)
		{
			return _repository.Select(new CountOfCustomersByDateCreatedQuery(dateRange));
		}

		public IEnumerable<DateAggregate> TopCustomersByValue(IHasDateFilters dateRange)
		{
			return _repository.Select(new TopCustomersByValue(dateRange));
		}

		public IEnumerable<DateAggregate> TopCustomersByCount(IHasDateFilters dateRange)
		{
			return _repository.Select(new TopCustomersByValue(dateRange));
		}

		public IEnumerable<DateAggregate> ProductsLowOnStock(DateFilter dateRange)
		{
			// The namespace qualifier is needed because, inside this class, the bare name
			// ProductsLowOnStock refers to this method rather than the query class. The DateFilter
			// is passed where IHasDateFilters is expected, so DateFilter must implement that
			// interface.
			return _repository.Select(new Queries.Products.ProductsLowOnStock(dateRange));
		}
	}
}
