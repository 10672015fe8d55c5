/*
 * Search model for a price group, holding its name, currency ISO code, tax rate and exchange rate.
 */
using Newtonsoft.Json;

namespace ZenvaLix.Search.Models
{
    public class PriceGroup : Model
    {
        public PriceGroup()
        {
        }

        public string Name { get; set; }

        public string CurrencyISOCode { get; set; }

        public decimal TaxRate { get; set; }

        public int ExchangeRate { get; set; }
    }
}
