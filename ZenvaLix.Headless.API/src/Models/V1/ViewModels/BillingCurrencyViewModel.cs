/*
 * Billing currency of a basket or order: its id, its ISO code and an integer exchange rate, all
 * marked required.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class BillingCurrencyViewModel
    {
        [Required]
        public int ExchangeRate { get; set; }
        [Required]
        public string Id { get; set; }
        [Required]
        public string IsoCode { get; set; }
    }
}
