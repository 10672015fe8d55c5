/*
 * Loads the stored exchange rates between the two requested currencies and returns them with an
 * empty Properties dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using NHibernate.Linq;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.NHibernate.Impl
{
    public class ExchangeRateQuery : NHibernateQueryBase<ExchangeRateQueryArgs, ExchangeRateQueryResult>
    {

        public override ExchangeRateQueryResult Execute(ExchangeRateQueryArgs args)
        {
            var currencyISOCodes = new List<string> { args.FromCurrency, args.ToCurrency };
            // Both ends are tested against the same two-code list, so both directions can come
            // back. For USD and EUR, that means USD to EUR and EUR to USD rows, plus any
            // same-currency row. The query is cacheable.
            var items = SessionProvider.GetSession().Query<CurrencyExchangeRate>().WithOptions(x => x.SetCacheable(true)).Where(x =>
                currencyISOCodes.Contains(x.FromCurrency.ISOCode) &&
                currencyISOCodes.Contains(x.ToCurrency.ISOCode)).Select(x => new ExchangeRateQueryResult.Item
                {
                    FromCurrencyISOCode = x.FromCurrency.ISOCode,
                    ToCurrencyISOCode = x.ToCurrency.ISOCode,
                    Rate = x.Rate
                }).ToList();

            return new ExchangeRateQueryResult
            {
                Properties = new Dictionary<string, object>(),
                Items = items
            };
        }
    }
}
