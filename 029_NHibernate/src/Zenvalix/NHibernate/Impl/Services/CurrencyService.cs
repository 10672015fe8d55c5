using System;
using System.Linq;
using Zenvalix.EntitiesV2;
using Zenvalix.Extensions;
using Zenvalix.Infrastructure;
using Zenvalix.Transactions.Currencies;
using Zenvalix.Transactions.Currencies.Models;

namespace Zenvalix.NHibernate.Impl.Services
{
    /// <summary>
    /// Lists the active currencies, searchable by ISO code and paged.
    /// </summary>
    public class CurrencyService : ICurrencyService
    {
        private readonly IRepository<Currency> _currencyRepository;

        public CurrencyService()
        {
            // The repository is resolved once, when the service is constructed, rather than
            // injected through a property.
            _currencyRepository = ObjectFactory.Instance.Resolve<IRepository<Currency>>();
        }

        public virtual GetAllCurrenciesResponse GetAll(GetAllCurrenciesRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            // Soft-deleted currencies are always excluded, including from TotalCount.
            var query = _currencyRepository.Select().Where(x => !x.Deleted);
           
            if (!string.IsNullOrWhiteSpace(request.SearchTerm))
            {
                var searchTerm = request.SearchTerm.ToLowerInvariant();

                // The search matches ISO codes only and ignores case, e.g. "eu" matches "EUR".
                query = query.Where(currency => currency.ISOCode.ToLowerInvariant().Contains(searchTerm));
            }

            var result = query.Paginate(request.StartAt, request.Limit);

            return new GetAllCurrenciesResponse { TotalCount = result.TotalCount, Currencies = result.Items };
        }
    }
}
