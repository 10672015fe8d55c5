/*
 * Builds order numbers for a named series. The raw next number comes from the database through the
 * NHibernate named query "GetOrderNumber". The series record loaded from the repository then
 * supplies the prefix and postfix that wrap that number.
 */
using System;

using System.Linq;
using NHibernate;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions
{
	public class NumberSeriesService : INumberSeriesService
	{
		readonly ISessionProvider _sessionProvider;
		private readonly IRepository<OrderNumberSerie> _repository;

		public NumberSeriesService(ISessionProvider sessionProvider, IRepository<OrderNumberSerie> repository)
		{
			_sessionProvider = sessionProvider;
			_repository = repository;
		}

		public virtual string GetNumber(string numberSeriesName)
		{
			// The database query runs before the series record is looked up, so it has already
			// executed by the time a missing series raises the ArgumentException below.
			var nextNumber = GetNextNumberAsStringFromDatabase(numberSeriesName);
			var orderNumberSerie = _repository.SingleOrDefault(x => x.OrderNumberName == numberSeriesName);
			if (orderNumberSerie == null)
				throw
					new ArgumentException(string.Format("Could not find any order number series with the name '{0}'", numberSeriesName),
											"numberSeriesName");
			// A null prefix or postfix counts as empty. For example, prefix "WEB-", number "1001"
			// and a null postfix give "WEB-1001".
			return FormatNumber(nextNumber, orderNumberSerie.Prefix ?? string.Empty, orderNumberSerie.Postfix ?? string.Empty);
		}

		public virtual string FormatNumber(string nextNumber, string prefix, string postfix)
		{
			return string.Format("{0}{1}{2}", prefix, nextNumber, postfix);
		}



		protected virtual string GetNextNumberAsStringFromDatabase(string numberSeriesName)
		{
			var query = _sessionProvider.GetSession().GetNamedQuery("GetOrderNumber");

			query.SetParameter("OrderNumberName", numberSeriesName);

			var result = query.List();

			// A null, non-string or empty first value is reported as a series that does not exist.
			if (!(result[0] is string) || string.IsNullOrEmpty((string)result[0]))
			{
				throw new NullReferenceException(string.Format("Number series: \"{0}\" does not exist.", numberSeriesName));
			}
			return (string)result[0];
		}
	}
}
