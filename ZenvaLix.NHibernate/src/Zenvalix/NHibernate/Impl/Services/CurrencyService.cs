/*
 * Returns a page of non-deleted currencies, optionally narrowed to ISO codes that contain the
 * search term, ignoring case. The repository is resolved from the global ObjectFactory in the
 * constructor rather than injected through properties.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Transactions.Currencies;
using ZenvaLix.Transactions.Currencies.Models;

namespace ZenvaLix.NHibernate.Impl.Services
{
    public class CurrencyService : ICurrencyService
    {
        private readonly IRepository<Currency> _currencyRepository;

        public CurrencyService()
        {
            _currencyRepository = ObjectFactory.Instance.Resolve<IRepository<Currency>>();
        }

        public virtual GetAllCurrenciesResponse GetAll(GetAllCurrenciesRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            // Rows flagged Deleted are excluded before any search or paging, so TotalCount never
            // includes them.
            var query = _currencyRepository.Select().Where(x => !x.Deleted);
           
            if (!string.IsNullOrWhiteSpace(request.SearchTerm))
            {
                var searchTerm = request.SearchTerm.ToLowerInvariant();

                // Only ISOCode is searched. For example, the term "us" matches "USD" after both
                // sides are lowercased.
                query = query.Where(currency => currency.ISOCode.ToLowerInvariant().Contains(searchTerm));
            }

            var result = query.Paginate(request.StartAt, request.Limit);

            return new GetAllCurrenciesResponse { TotalCount = result.TotalCount, Currencies = result.Items };
        }
    }
}
