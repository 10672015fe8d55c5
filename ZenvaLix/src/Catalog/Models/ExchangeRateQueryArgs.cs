/*
 * Names the source and target currencies for an exchange rate lookup.
 */
namespace ZenvaLix.Catalog.Models
{
    public class ExchangeRateQueryArgs 
    {
        public string FromCurrency { get; set; }

        public string ToCurrency { get; set; }
    }
}
