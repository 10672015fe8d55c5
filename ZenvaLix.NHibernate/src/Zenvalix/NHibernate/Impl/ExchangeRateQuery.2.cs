/*
 * Loads exchange rates between two currencies from the cacheable CurrencyExchangeRate query and
 * returns them with an empty Properties dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.NHibernate;
using NHibernate.Linq;

namespace ZenvaLix.NHibernate.Impl
{
    public class ExchangeRateQuery : NHibernate.NHibernateQueryBase<ExchangeRateQueryArgs, ExchangeRateQueryResult>
    {
        public override ExchangeRateQueryResult Execute(ExchangeRateQueryArgs args)
        {
            var currencyISOCodes = new List<string>() { args.FromCurrency, args.ToCurrency };
            
            // Both ends are tested against the same two-code set. A request from USD to EUR
            // therefore returns USD→EUR and EUR→USD rows, plus any stored USD→USD or EUR→EUR rows,
            // and the caller picks the direction.
            var items = SessionProvider.GetSession()
                .Query<CurrencyExchangeRate>()
                .Cacheable()
                .Where(x => currencyISOCodes.Contains(x.FromCurrency.ISOCode) && currencyISOCodes.Contains(x.ToCurrency.ISOCode))
                .Select(x => new ExchangeRateQueryResult.Item
                {
                    FromCurrencyISOCode = x.FromCurrency.ISOCode,
                    ToCurrencyISOCode = x.ToCurrency.ISOCode,
                    Rate = x.Rate
                })
                .ToList<ExchangeRateQueryResult.Item>();

            return new ExchangeRateQueryResult()
            {
                Properties = new Dictionary<string, object>(),
                Items = items
            };
        }
    }
}
