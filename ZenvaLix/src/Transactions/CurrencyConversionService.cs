using System;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Transactions
{
	/// <summary>
	/// Converts amounts with one stored rate, which may be stored in either direction between the
	/// two currencies.
	/// </summary>
	public class CurrencyConversionService : ICurrencyConversionService
	{
		[Mandatory]
		public IQuery<ExchangeRateQueryArgs, ExchangeRateQueryResult> ExchangeRateQuery { get; set; }

		/// <summary>
		/// Convert an amount based on the given currency codes
		/// </summary>
		/// <param name="fromCurrency">An ISO 4217 currency code e.g. USD, EUR, GBP</param>
		/// <param name="toCurrency">An ISO 4217 currency code e.g. USD, EUR, GBP</param>
		/// <param name="amount">The amount of currency you want to convert from</param>
		/// <returns>The amount of currency is returned based on the given exchange rate</returns>
		public virtual decimal Convert(string fromCurrency, string toCurrency, decimal amount)
		{
			var exchangeRateRecord = ExchangeRateQuery.Execute(new ExchangeRateQueryArgs { FromCurrency = fromCurrency, ToCurrency = toCurrency }).Items.FirstOrDefault();

			// A missing rate in both directions is an error, never a zero or an unconverted
			// amount.
			if (exchangeRateRecord == null)
				throw new ArgumentException("Conversion rate " + fromCurrency + " to " + toCurrency + " or " + toCurrency + " to " + fromCurrency + " not found. Please ensure the record exists or run the UpdateCurrencyExchangeRates pipeline.");

			// Base case check
			if (exchangeRateRecord.FromCurrencyISOCode == fromCurrency && exchangeRateRecord.ToCurrencyISOCode == toCurrency)
			{
				// The stored direction matches the request, so multiply. At a rate of 0.9, 100
				// becomes 90.
				return amount * exchangeRateRecord.Rate;
			}

			// Assume inverse-rate conversion needed as its not the base case
			return amount / exchangeRateRecord.Rate;
		}
	}
}
